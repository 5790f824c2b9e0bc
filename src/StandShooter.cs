/*
 * Enemy that stays still, turns to face a seen player and shoots at it once per second, stopping
 * when that player leaves sight.
 */
using UnityEngine;

public class StandShooter : Enemy {
	private Transform shootTarget;
	
	public StandShooter() {
	}
	
	public override void Awake() {
		// shooting is set before base.Awake runs, and shootDelay is set after it.
		shooting=true;
		
		base.Awake();
		
		shootDelay=1f;
	}
	
	protected override void aiCommands() {
		if(shootTarget) {
			if(shootTarget.transform.position.x>transform.position.x) {
				turnRight();
			} else {
				turnLeft();
			}
		}
	}
	
	public override void canSee (Collider other, bool closeRange) {
		if(other.gameObject.tag=="player") {
			shootTarget=other.transform;
			startShoot();
		}
	}
	
	public override void cannotSee (Collider other, bool closeRange)
	{
		// Ignores players it is not targeting, so firing goes on while its own target stays in
		// view.
		if(other.gameObject.tag=="player" && shootTarget && shootTarget.transform==other.transform) {
			shootTarget=null;
			stopShoot();
		}
	}
}
