/*
 * Stationary enemy that cannot be caught; every five seconds while alive it spawns another enemy
 * at its position, knocks it upward and switches to its spawning animation.
 */
using UnityEngine;

public class SpawningStill : Enemy {
	private float selfTime=0;
	private int spawnTime=5;
	
	public GameObject spawnedEnemyPrefab;
	
	public SpawningStill() {
	}
	
	public override void Awake() {
		base.Awake();
		
		catcheable=false; // non (ancora) applicato da super.Start
	}
	
	protected override void aiCommands() {
		selfTime+=Time.deltaTime;
		
		if(selfTime>=spawnTime) {
			selfTime=0;
			GameObject go=Instantiate(spawnedEnemyPrefab);
			go.transform.position=trans.position;
			go.GetComponent<Agent>().knockback(10f,Vector3.up); // quello spawnato svanisce gia da solo dopo un po'...
			animateState=AnimateState.Spawning;
		}
	}
}
