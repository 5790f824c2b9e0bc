/*
 * Straight-flying projectile that faces its heading, dies on walls and kills the first enemy it
 * touches. Dying adds no effect, and dead destroys it.
 */
using UnityEngine;

public class Fireball : Projectile {
	
	float BURN_AREA = 1;

	public override void Awake(){
		
		base.Awake();
		
		
		canFaceDirection = true;
		
		SPAWN_DURATION = 0f;
		
		DYING_DURATION = 0f;
		
	}
	
	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed){
		
		setVelocity(ownerDirection*ownerShootSpeed*SHOOT_SPEED);
		
		
	}
	
	public override void doDeadLogic(){
		
		Destroy(gameObject);
		
	}
	
	public override void doDyingLogic(){
		
		

		
	}
	
	public override void hitWall(Collider other){
		
		switch (state) {
		case State.Spawning:
		case State.Alive:
			
			setDying();
			break;
			
		}
		
	}
	
	public override void hitEnemy(Collider other){
		
		switch (state) {
		// Spawning falls through to Alive, so an enemy hit counts even before the fireball turns
		// alive.
		case State.Spawning:
			
		case State.Alive:
			
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			
			enemy.kill(1);
			
			
			setDying();
			
			
			break;
			
		}
		
		
		
		
	}
	
	
	
	
}
