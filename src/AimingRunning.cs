/*
 * Enemy that runs at a player once the player is in view and within half a unit vertically. canSee
 * and cannotSee set or clear the target and reset the aiming latch. aiCommands picks the direction
 * once per sighting, holds it, and stops all horizontal movement when no target is held.
 */
using UnityEngine;

public class AimingRunning : Enemy
{
   Transform target;
   bool aiming;
   
   public override void Awake() {
      base.Awake();
      this.turnAngle = 70f;
   }
   
   protected override void aiCommands()
   {
      if (target != null && !aiming) {
         Vector3 diff = target.transform.position - transform.position;
         if (Mathf.Abs(diff.y) < 0.5f) {
            // The latch means a new direction is picked only after canSee fires again. For
            // example, a player at dx=-3 and dy=0.2 starts a left run, and the run keeps going
            // even if the player jumps past.
            aiming = true;
            if (diff.x > 0) { // Only consider the x axis
               stopGoLeft();
               startGoRight();
            } else {
               stopGoRight();
               startGoLeft();
            }
         }
      }
      
      if (target == null) {
         stopGoLeft();
         stopGoRight();
      }
   }
   
   public override void canSee(Collider other, bool closeRange)
   {
      if (other.gameObject.tag == "player") {
         target = other.transform;
         aiming = false;
      }
   }
   
   public override void cannotSee(Collider other, bool closeRange)
   {
      if (other.gameObject.tag == "player" && target && target.transform == other.transform) {
         target = null;
         aiming = false;
      }
   }
}
