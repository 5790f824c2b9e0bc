/*
 * When an object tagged "enemy" enters this trigger, hands its Enemy component to the level
 * creator to respawn; init must be called first.
 */
using UnityEngine;

public class Respawner : MonoBehaviour {

	private LevelCreator levelCreator;
	
	public void init(LevelCreator levelCreator) {
		this.levelCreator=levelCreator;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="enemy") {
			levelCreator.respawn(other.gameObject.GetComponent<Enemy>());
		}
	}
}
