/*
 * Flying enemy that, whenever aiTime passes aiTickTime, resets the timer and picks horizontal and
 * vertical directions by two independent coin flips. Start sets flying and the turn angle after
 * base.Start.
 */
using UnityEngine;

public class RandomFlying : Enemy
{
   public override void Start ()
   {
      base.Start();
      this.flying = true;
      this.turnAngle = 70f;
   }
   
   public override Color getEnemyColor() {
      return new Color(1f, 0, 0.1f, 1f);
   }
   
   protected override void aiCommands()
   {
      if (aiTime > aiTickTime) {
         aiTime = 0;
         
		// random horizontal
         if (Random.value > 0.5f) {
            this.stopGoRight();
            this.startGoLeft();
         } else {
            this.stopGoLeft();
            this.startGoRight();
         }
		 
		// random vertical
		if (Random.value > 0.5f) {
            this.stopGoDown();
            this.startGoUp();
         } else {
            this.stopGoUp();
            this.startGoDown();
         }
      }
   }
}
