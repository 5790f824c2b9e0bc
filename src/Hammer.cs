/*
 * Spinning thrown hammer at half the owner's shoot speed. While it is alive, a wall starts it
 * dying, and an enemy or player is knocked sideways with force 5 before it dies. Dying flings it
 * up and against its travel with gravity (DYING_DURATION 2), and dead destroys it.
 */
using UnityEngine;

public class Hammer : Projectile {
	
	private float KNOCKBACK_FORCE = 5;

	public override void Awake(){
		
		base.Awake();
		
		canRotate = true;
		
		SPAWN_DURATION = 0f;
		
		DYING_DURATION = 2f;

		SHOOT_SPEED = 0.5f;
		
	}


	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed){
		
		setVelocity(ownerDirection*ownerShootSpeed*SHOOT_SPEED);

		
		
	}
	
	public override void doDeadLogic(){
		
		Destroy(gameObject);
		
	}

	
	
	public override void doDyingLogic (){
		
		
		// A hammer moving right with x = 3 gets (-2, 5) and bounces back and up; any x of 0 or
		// less gets (2, 5).
		if (velocity.x > 0) {
			setVelocity(new Vector3(-2f,5f,0f));
		}
		else{
			setVelocity(new Vector3(2f,5f,0f));
			
		}
		
		canGravity = true;
		
	}
	
	public override void hitWall(Collider other){
		
		switch (state) {
		case State.Alive:
			
			setDying();
			
			
			break;
			
		}
		
	}
	
	public override void hitEnemy(Collider other){
		
		Agent enemy;
		
		switch (state) {
		case State.Alive:
			
		
			enemy = other.gameObject.GetComponent<Agent>();
			
			
			// Knockback points from the hammer to the target along x; equal x counts as left.
			if(other.transform.position.x > transform.position.x)
			{
				enemy.knockback( KNOCKBACK_FORCE, Vector3.right);

			}
			else
			{
				enemy.knockback( KNOCKBACK_FORCE, -Vector3.right);
			}



			
			if(enemy){
				
				setDying();
			}
			
			
			break;
			
		}
		
	}




	public override void hitPlayer(Collider other){

		Agent enemy;
		
		switch (state) {
		case State.Alive:
			
			
			enemy = other.gameObject.GetComponent<Agent>();
			
			
			if(other.transform.position.x > transform.position.x)
			{
				enemy.knockback( KNOCKBACK_FORCE, Vector3.right);

			}
			else
			{
				enemy.knockback( KNOCKBACK_FORCE, -Vector3.right);
			}

			
			if(enemy){
				
				setDying();
			}
			
			
			break;
			
		}

	}

	

	
}
