/*
 * Dropped bomb that stays still, falls under gravity and rests on blocks, then starts dying once
 * life exceeds EXPLOSION_DELAY (2). canSense and cannotSense keep the list of agents inside the
 * explosion sphere. doDyingLogic kills every agent on that list and leaves the particle effect
 * behind when the bomb is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bomb : Projectile {
	
	private float EXPLOSION_RADIUS = 2;
	public SphereCollider explosionCollider;
	private float EXPLOSION_DELAY = 2f;
	public ParticleSystem explosionParticles;
	
	/// <summary>
	/// Filled by canSense and emptied by cannotSense as agents enter and leave the explosion
	/// collider.
	/// </summary>
	private List<Agent> agentsInExplosionRadius;


	private int enemiesHit;



	public override void Awake(){
		
		base.Awake();

		explosionParticles.gameObject.active=false;

		SPAWN_DURATION = 0f;

		DYING_DURATION = 0;
		
		canGravity = true;
		
		
		canPassBlocks = false;
		
		canStopOverBlocks = true;
		
		explosionCollider.radius = EXPLOSION_RADIUS;
		
		agentsInExplosionRadius = new List<Agent>();

	}

	public override bool Update (){

		if(!base.Update ()) return false;

		if(life > EXPLOSION_DELAY){
			
			setDying ();
		}

		return true;
	}
	
	public override void doShootLogic (Vector3 ownerDirection, float ownerShootSpeed){
		
		setVelocity(Vector3.zero);

	}
	
	
	public override void doDeadLogic (){
		
		Destroy (gameObject);
		
	}
	

	
	
	public  override void doDyingLogic (){
		
		foreach (Agent agent in agentsInExplosionRadius) {
			
			// enemiesHit rises before each kill, so the first listed agent gets 1, the second 2,
			// and so on.
			agent.kill(enemiesHit +=1);
		}
		
		// Unparenting keeps the particles from being destroyed along with the bomb when
		// doDeadLogic runs.
		explosionParticles.transform.parent = null;
		explosionParticles.transform.position =trans.position;
		explosionParticles.gameObject.active = true;
	}




	public override void canSense (Collider other){
		
		Agent enemy = other.gameObject.GetComponent<Agent>();
		
		if (enemy) {
			
			agentsInExplosionRadius.Add(enemy);
			
		}
		
	}
	
	public override void cannotSense (Collider other){
		
		Agent enemy = other.gameObject.GetComponent<Agent>();
		
		if (enemy) {
			
			agentsInExplosionRadius.Remove(enemy);
			
		}
		
	}


	
}
