/*
 * Letter pickup that starts dying on doShootLogic and adds letterName to the owner, which must be
 * a Player. Dying throws it up and back under gravity, and doDeadLogic leaves the object in place.
 */
using UnityEngine;

public class ExtendLetter : Projectile {

	public ExtendLetterName letterName;

	public override void Awake(){
		
		base.Awake();
		
		canRotate = true;
		
		SPAWN_DURATION = 0f;
		
		DYING_DURATION = 2f;		

		
	}
	
	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed){
		
		setDying ();
		
		(owner as Player).addLetter (letterName);

		
	}
	
	public override void doDeadLogic(){
		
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
	
	

}
