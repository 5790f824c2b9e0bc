/*
 * Projectile that starts in the owner's direction at ownerShootSpeed times 0.2. Every quarter
 * second it switches to a random one of the four axis directions at that same speed. It dies on a
 * wall and kills the first enemy it hits.
 */
using UnityEngine;

public class ExplosiveNote : Projectile {
	
	public override void Awake(){
		
		base.Awake();
		
		
		SPAWN_DURATION = 0f;
		
		DYING_DURATION = 0f;
		
		
		
		SHOOT_SPEED = 0.2f;
		
	}

	private float changeTime;
	private float CHANGE_DELAY = 0.25F;


	private float speed;

	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed){
		
		// speed leaves out ownerDirection's length, so every later turn uses ownerShootSpeed × 0.2
		// whatever the length of the launch vector.
		speed =ownerShootSpeed*SHOOT_SPEED;
		setVelocity( ownerDirection*speed);
		

	}
	
	public override void doDeadLogic(){
		
		Destroy(gameObject);
		
	}
	


	public override bool Update (){
		
		if(!base.Update ()) return false;

		changeTime += Time.deltaTime;

		if (changeTime > CHANGE_DELAY) {

			changeTime = 0;


			// Integer Random.Range excludes its upper bound, so only cases 0 to 3 occur.
			switch(Random.Range(0,4)){

				case 0:
				velocity.x = speed;
					velocity.y = 0;
				break;
				case 1:
					velocity.x = -speed;
					velocity.y = 0;
					break;
				case 2:
					velocity.x = 0;
					velocity.y = speed;
					break;
				case 3:
					velocity.x = 0;
					velocity.y = -speed;
					break;
				



			}


		}




		return true;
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
			
			enemy.kill(1);
			
			
			setDying();
			
			
			break;
			
		}
		
	}
	
	
	
}
