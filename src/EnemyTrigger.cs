/*
 * Passes trigger enter and exit events on to the linked enemy, tagged with this trigger's
 * closeRange flag.
 */
using UnityEngine;

public class EnemyTrigger : MonoBehaviour {
	
	public Enemy enemy;
	
	public bool closeRange=false;
	
	void OnTriggerEnter(Collider other) {
		enemy.canSee(other, closeRange);
	}
	void OnTriggerExit(Collider other) {
		enemy.cannotSee(other, closeRange);
	}
}
