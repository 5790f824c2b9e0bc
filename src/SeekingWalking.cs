/*
 * Enemy that walks toward the last player seen by its triggers and drops that target when the same
 * player leaves sight.
 */
using UnityEngine;

public class SeekingWalking : Enemy {
	private Transform followed; 
	
	public SeekingWalking() {
	}
	
	override public Color getEnemyColor() {
		return new Color(0.4f,0.9f,1f,1f);//light cyan
	}
	
	protected override void aiCommands() {
		if(followed) {
			// When x is equal it goes left; both calls keep only one direction active at a time.
			if(followed.transform.position.x>transform.position.x) {
				startGoRight();
				stopGoLeft();
			} else {
				startGoLeft();
				stopGoRight();
			}
		}
	}
	
	public override void canSee (Collider other, bool closeRange) {
		if(other.gameObject.tag=="player") {
			followed=other.transform;
		}
	}
	
	public override void cannotSee (Collider other, bool closeRange)
	{
		// Only forgets the player if it is the one being followed, so another player leaving sight
		// changes nothing.
		if(other.gameObject.tag=="player" && followed && followed.transform==other.transform) {
			followed=null;
		}
	}
}
