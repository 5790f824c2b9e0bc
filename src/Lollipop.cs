/*
 * Spinning throwable at half the owner's shoot speed. It stuns an enemy or player for
 * STUN_DURATION (1) on contact, then dies and flies up and back under gravity.
 */
using UnityEngine;

public class Lollipop : Projectile {

	private float STUN_DURATION = 1f;
	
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
			
			
			// The lollipop dies only when stun returns a non-null Agent; like wall hits, this
			// counts only while Alive, so a spawning lollipop passes through.
			enemy = other.gameObject.GetComponent<Agent>().stun(STUN_DURATION);
			
			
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
			
			
			enemy = other.gameObject.GetComponent<Agent>().stun(STUN_DURATION);
			
			if(enemy){
				
				setDying();
			}
			
			
			break;
			
		}
		
	}
}
