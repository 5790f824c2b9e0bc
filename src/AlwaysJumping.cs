/*
 * Enemy that, whenever aiTime passes aiTickTime, resets the timer, starts a jump and picks left or
 * right with equal odds.
 */
using UnityEngine;

public class AlwaysJumping : Enemy
{
   public override Color getEnemyColor() {
      return new Color(0.8f, 1f, .6f, 1f);
   }
   
   protected override void aiCommands()
   {
      if (aiTime > aiTickTime) {
         aiTime = 0;
         
         // Random horizontal
         startJump();
         if (Random.value > 0.5f) {
            startGoLeft();
            stopGoRight();
         } else {
            startGoRight();
            stopGoLeft();
         }
      }
   }
}
