/*
 * Piercing projectile that keeps flying through enemies, killing each with a rising count; only a
 * wall makes it die.
 */
using UnityEngine;

public class Lightning : Projectile {

	
	private int enemiesHit;

	public override void Awake(){
		
		base.Awake();
		
		
		SPAWN_DURATION = 0f;
		
		DYING_DURATION = 0f;
		
	}

	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed){
		
		setVelocity(ownerDirection*ownerShootSpeed*SHOOT_SPEED);
		
		
	}
	
	public override void doDeadLogic(){
		
		Destroy(gameObject);
		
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
		case State.Spawning:
			
			
		case State.Alive:
			
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			
			// enemiesHit rises before each kill, so the first enemy gets 1 and the third gets 3.
			enemiesHit ++;

			enemy.kill(enemiesHit);
			
			break;
			
		}
		
		
		
		
	}
	
	
	
	
}
