/*
 * Gravity-driven projectile that faces its heading and rebounds off blocks and walls rather than
 * stopping. It launches at the owner's speed times 0.2, kills the first enemy it touches and then
 * dies.
 */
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

		// Each axis turns away from the block separately, so a corner contact reverses both axes;
		// two blocks entered at once must not turn it back.
		if(checkAbove(other) || checkBelow (other)){
			
			// Reflection sets a sign rather than flipping it: velocity.y = -3 becomes 3 when
			// checkAbove holds, and stays 3 if a second contact also reports above.
			velocity.y = checkAbove(other)? Mathf.Abs(velocity.y) : -Mathf.Abs(velocity.y);
		}
		
		if(checkLeft(other) || checkRight(other)){
			
			velocity.x = checkRight(other)? Mathf.Abs(velocity.x) : -Mathf.Abs(velocity.x);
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
