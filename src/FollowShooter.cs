/*
 * Enemy that chases a player seen at close range and shoots at one seen only at long range.
 * Chasing takes priority. When it chases, shooting is neither started nor stopped, so an earlier
 * startShoot stays in effect.
 */
using UnityEngine;

public class FollowShooter : Enemy
{
   Transform followTarget;
   Transform shootTarget;
   
   public override void Awake() {
      // Set before base.Awake, so the flag is already true while the base Awake runs.
      this.shooting = true;
      base.Awake();
   }
   
   public override Color getEnemyColor() {
      return new Color(0, 1f, 1f, 1f);
   }
   
   protected override void aiCommands()
   {
      if (followTarget) {
         if (followTarget.transform.position.x > transform.position.x) {
            startGoRight();
            stopGoLeft();
         } else {
            startGoLeft();
            stopGoRight();
         }
      } else if (shootTarget) {
         startShoot();
      } else {
         stopShoot();
      }
   }
   
   public override void canSee(Collider other, bool closeRange)
   {
      if (other.gameObject.tag == "player") {
         if (closeRange) {
            followTarget = other.transform;
         } else {
            shootTarget = other.transform;
         }
      }
   }
   
   public override void cannotSee(Collider other, bool closeRange)
   {
      if (other.gameObject.tag == "player") {
         // Each call clears at most one target, and followTarget is checked first.
         if (followTarget && followTarget.transform == other.transform) {
            followTarget = null;
         } else if (shootTarget && shootTarget.transform == other.transform) {
            shootTarget = null;
         }
      }
   }
}
