using UnityEngine;

public class Bouncing : Projectile {

	public override void Awake(){
		
		base.Awake();
		
		
		SPAWN_DURATION = 0f;
		
		DYING_DURATION = 0f;
		
		END_SIZE = 0.5f;
		
		SHOOT_SPEED = 0.2f;


		canFaceDirection = true;
		
		canGravity = true;


	}

	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed){

		setVelocity(ownerDirection*ownerShootSpeed*SHOOT_SPEED);
	}

	public override void doDeadLogic(){
		
		Destroy(gameObject);
		
	}
	
	
	public override void hitBlock(Collider other){
		
		base.hitBlock(other);
		
		bounce(other);
		
	}
	
	
	public override void hitWall(Collider other){
		
		bounce (other);
		
	}
	
	public  void bounce(Collider other){

		// Each axis flips separately, so a corner contact reverses both axes.
		if(checkAbove(other) || checkBelow (other)){
			
			velocity.y = -velocity.y;
		}
		
		if(checkLeft(other) || checkRight(other)){
			
			velocity.x = -velocity.x;
		}
		
	}
	
	public override void hitEnemy(Collider other){
		
		switch (state) {
		// Spawning falls through to Alive, so a hit kills at once with combo 1.
		case State.Spawning:
			
		case State.Alive:
			
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			
			// The object must have an Enemy component; if it does not, this throws.
			enemy.kill(1);
			
			
			setDying();
			
			
			break;
			
		}
		
	}



	
}
