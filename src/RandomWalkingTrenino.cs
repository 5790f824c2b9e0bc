/*
 * Cyan enemy that forms a chain: the head walks at random, and each new instance spawns one
 * follower that trails the instance before it and takes over the random walk when that one dies.
 */
using UnityEngine;

public class RandomWalkingTrenino : Enemy {
	public Enemy followEnemy;
	public GameObject followerPrefab;
	// instanze parzialmente condivise, 3 in totale: 1 con tutte le logiche + 2 aggiuntive.
	private int spawnInstances=3; // da 0 a N (regola tutto)
	
	
	public RandomWalkingTrenino() {
	}
	
	public override Color getEnemyColor() {
		return new Color(0.4f,1f,1f,1f);// ciano
	}
	
	protected override void aiCommands() {
		if(followEnemy) {
			// segue l'inseguito
			if(followEnemy.transform) {
				// Moves 3% of the gap each frame, and only while farther than 1 unit away (squared
				// distance above 1).
				if((followEnemy.transform.position-trans.position).sqrMagnitude>1) {
					transform.position=Vector3.Lerp(transform.position, followEnemy.transform.position, 0.03f);
				}
			}
			if(!followEnemy.isAlive()) {
				followEnemy=null;
			}
		} else {
			// fa da se
			if(aiTime>aiTickTime) { // eseguito solo se settato tick
				aiTime=0; // reset aiTime
				if(Random.value>0.5f) {
					stopGoRight();
					startGoLeft();
				} else {
					stopGoLeft();
					startGoRight();
				}
			}
		}
		
		// crea le istanze una sola volta
		if(spawnInstances>0) {
			createFollower(transform.position);
		}
	}
	
	private void createFollower(Vector3 spawnPos) {
		GameObject go=Instantiate(followerPrefab);
		go.transform.position=spawnPos;
		// Counts down: the head with 3 spawns a follower with 2, which spawns one with 1, which
		// spawns one with 0 that stops, giving four bodies.
		go.GetComponent<RandomWalkingTrenino>().setFollowing(this,spawnInstances-1); // indico a chi e' seguito da chi e quante istanze mancano
		spawnInstances=0; // cosi' non la creo piu'.
	}
	
	public void setFollowing(RandomWalkingTrenino enemy, int spawnInstances) {
		this.spawnInstances=spawnInstances;
		followEnemy=enemy;
	}
}
