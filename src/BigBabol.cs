/*
 * Bubble variant whose canGrow is true and which, unlike Bubble.hitEnemy, has no catcheable check,
 * so it never pops on an agent it fails to hold; it catches only while spawning.
 */
using UnityEngine;

public class BigBabol : Bubble {


	public override bool canGrow{
		get{
			return true;
		}
	}

	public override void Awake(){
		
		base.Awake();
		
		
	}

	public override void doShootLogic (Vector3 ownerDirection, float ownerShootSpeed){

		setVelocity(ownerDirection*ownerShootSpeed*SHOOT_SPEED);

	}

	public override void hitEnemy(Collider other){
		
		Agent caughtAgent;
		
		switch (state) {
		case State.Spawning:
			
			caughtAgent = other.gameObject.GetComponent<Agent> ().setCaught (trans);
			
			
			// A null result from setCaught means nothing was caught, and the bubble keeps its
			// current state.
			if (caughtAgent) {
				catchInside(caughtAgent.transform);
				setAlive();
				this.caughtAgent = caughtAgent;
				this.strugglingTime = STRUGGLING_DELAY;
			}
			
			break;

		}






		
	}
	
	

	
}
