/*
 * Boss enemy driven by a phase number and its own timer. In phase 1 it plays the spawn animation
 * every 4 s. Below 70% of maxLives it also starts a three-hop jump coroutine every 8 s, and below
 * 30% it stops acting. spawnGattino places new enemies.
 */
using UnityEngine;
using System.Collections;

public class FinalBoss : Enemy {
	
	int bossPhase = 1;
	
	float selfTime = 0;
	static int SPAWN_CHILD_DELAY = 4;
	static int JUMP_DELAY = 8;
		
	static float ySpeedMagnitude = 20f;
	static float yGrav = 40f;
	static float xSpeedMagnitude = 4f;
	public GameObject spawnedEnemyPrefab;
	
	public override void Awake() {
		base.Awake();
		catcheable = false;
	}
	
	protected override void aiCommands()
   {
      selfTime += Time.deltaTime;
	  
      switch (bossPhase) {
		 case 1:
			if (selfTime > SPAWN_CHILD_DELAY) {
				selfTime = 0;
				model.animation.Play("spawn");
				model.animation.CrossFadeQueued("idle", 0.2f);
			}
			if (lives < maxLives*0.7f)
				bossPhase = 2;
			break;
		 case 2:
			// In phase 2 selfTime is reset only when the jump starts, so this branch runs on every
			// tick from 4 s until 8 s.
			if (selfTime > SPAWN_CHILD_DELAY) {
				model.animation.Play("spawn");
				model.animation.CrossFadeQueued("idle");
			}
			
			if (selfTime > JUMP_DELAY) {
				selfTime = 0;
				StartCoroutine("jumpAround");
			}
			if (lives < maxLives*0.3f)
				bossPhase = 3;
			break;
		 case 3:
			break;
      }
   }
   
   /// <summary>
   /// Each hop starts at 20 upward and loses 40 per second, so it lasts about 1 s. The hops move x
   /// by -4, then +8, then -4, ending at the start x. Setting y back to startY after each landing
   /// removes the overshoot of the last frame.
   /// </summary>
   IEnumerator jumpAround() {
	   float startY = trans.position.y;
	   model.animation.Play("jump");
	   model.animation.PlayQueued("idle");
	   float ySpeed = ySpeedMagnitude;
	   Vector3 tmpPos;
	   while (trans.position.y >= startY) {
			ySpeed-= Time.deltaTime*yGrav;
			tmpPos = trans.position;
			tmpPos.x -= xSpeedMagnitude * Time.deltaTime;
			tmpPos.y += ySpeed * Time.deltaTime;
			trans.position = tmpPos;
			yield return null;
	   }
	   tmpPos = trans.position;
	   tmpPos.y = startY;
	   trans.position = tmpPos;
	   
	   ySpeed = ySpeedMagnitude;
	   while (trans.position.y >= startY) {
			ySpeed-= Time.deltaTime*yGrav;
			tmpPos = trans.position;
			tmpPos.x += xSpeedMagnitude * Time.deltaTime * 2f;
			tmpPos.y += ySpeed * Time.deltaTime;
			trans.position = tmpPos;
			yield return null;
	   }
	   tmpPos = trans.position;
	   tmpPos.y = startY;
	   trans.position = tmpPos;
	   
	   ySpeed = ySpeedMagnitude;
	   while (trans.position.y >= startY) {
			ySpeed-= Time.deltaTime*yGrav;
			tmpPos = trans.position;
			tmpPos.x -= xSpeedMagnitude * Time.deltaTime;
			tmpPos.y += ySpeed * Time.deltaTime;
			trans.position = tmpPos;
			yield return null;
	   }
	   tmpPos = trans.position;
	   tmpPos.y = startY;
	   trans.position = tmpPos;
	   
	   yield return new WaitForSeconds(2f);
   }
   
   public void spawnGattino() {
		// The prefab must carry an Agent component. The new enemy appears 0.75 to the left of the
		// boss and is knocked upward with strength 10.
		GameObject enemy = Instantiate(spawnedEnemyPrefab);
		enemy.transform.position = trans.position + new Vector3(-0.75f, 0, 0);
		enemy.GetComponent<Agent>().knockback(10f, Vector3.up);
   }
}
