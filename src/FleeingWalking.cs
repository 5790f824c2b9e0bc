/*
 * Enemy that flees a seen player along x. canSee stores the player's transform, and cannotSee
 * clears it only if it is the same transform. While a target is held, aiCommands heads the
 * opposite way on every tick.
 */
using UnityEngine;

public class FleeingWalking : Enemy
{
   Transform target;
   
   public override Color getEnemyColor() {
      return new Color(1f, 0.5f, 0.5f, 1f);
   }
   
   protected override void aiCommands()
   {
	  if (target) {
			if (target.transform.position.x > transform.position.x) {
				startGoLeft();
				stopGoRight();
			} else {
				startGoRight();
				stopGoLeft();
			}
      }
   }
   
   public override void canSee(Collider other, bool closeRange)
   {
      if (other.gameObject.tag == "player") {
         target = other.transform;
      }
   }
   
   public override void cannotSee(Collider other, bool closeRange)
   {
      if (other.gameObject.tag == "player" && target && target.transform == other.transform) {
         target = null;
      }
   }
}
