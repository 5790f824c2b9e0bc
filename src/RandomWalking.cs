/*
 * Enemy that, whenever aiTime passes aiTickTime, resets the timer and walks left or right with
 * equal odds.
 */
using UnityEngine;

public class RandomWalking : Enemy
{
   public override Color getEnemyColor() {
      return new Color(0.4f, 1f, 1f, 1f);
   }
   
   protected override void aiCommands()
   {
      if (aiTime > aiTickTime) {
         aiTime = 0;
		 
         if (Random.value > 0.5f) {
            stopGoRight();
            startGoLeft();
         } else {
            stopGoLeft();
            startGoRight();
         }
      }
   }
}
