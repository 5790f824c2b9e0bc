/*
 * Enemy that, whenever aiTime passes aiTickTime, resets the timer, then picks a direction and
 * whether to hold jump by two independent coin flips.
 */
using UnityEngine;

public class RandomJumping : Enemy
{
   public override Color getEnemyColor() {
      return new Color(0.8f, 1f, .6f, 1f);
   }
   
   protected override void aiCommands()
   {
      if (aiTime > aiTickTime) {
         aiTime = 0;
         
         // Random horizontal
         if (Random.value > 0.5f) {
            startGoLeft();
            stopGoRight();
         } else {
            startGoRight();
            stopGoLeft();
         }
		 // Random jump
		 if (Random.value > 0.5f) {
            startJump();
         } else {
            stopJump();
         }
      }
   }
}
