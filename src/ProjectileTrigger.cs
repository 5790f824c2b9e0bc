/*
 * Passes trigger enter and exit on this collider to the linked projectile's sensing hooks.
 */
using UnityEngine;

public class ProjectileTrigger : MonoBehaviour {

	public Projectile projectile;

	void OnTriggerEnter(Collider other){
		projectile.canSense (other);
	}

	void OnTriggerExit(Collider other){
		projectile.cannotSense (other);
	}
}
