/*
 * A spinning projectile fired along the owner's direction at half the owner's shoot speed. Hitting
 * a wall, or killing an enemy while alive, starts a two-second dying phase: it bounces back, falls
 * and shrinks, then is destroyed.
 */
using UnityEngine;

public class Shuriken : Projectile {

	public override float SHOOT_DELAY_MULTIPLIER{
		get{return 5f;}
	}

	public override void Awake () {
		base.Awake ();
		canRotate = true;
		SPAWN_DURATION = 0f;
		DYING_DURATION = 2f;

		SHOOT_SPEED = 0.5f;
	}

	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed) {
		setVelocity (ownerDirection * ownerShootSpeed * SHOOT_SPEED);
	}

	public override void doDeadLogic () {
		Destroy (this.gameObject);
	}

	public override void doDyingLogic () {
		// Reverses horizontally: moving right with velocity.x 3 gives (-2, 5).
		if (velocity.x > 0) {
			setVelocity (new Vector3 (-2, 5, 0));
		} else {
			setVelocity (new Vector3 (2, 5, 0));
		}

		canGravity = true;
	}

	public override void hitWall(Collider other) {
		switch (state) {
		case State.Alive:
			setDying ();
			break;
		}
	}

	public override void hitEnemy (Collider other) {
		switch (state) {
		case State.Alive:
			Agent otherAgent = other.gameObject.GetComponent<Agent> ();
			if (otherAgent) {
				otherAgent.kill (1);
				setDying ();
			}
			break;
		}
	}
}
