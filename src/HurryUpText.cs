/*
 * Flashes and slides a text to the right: hurryUp plays a sound, resets its place and shows it,
 * then it blinks every 0.1 seconds and hides itself after five seconds.
 */
using UnityEngine;

public class HurryUpText : MonoBehaviour {
	private float selfTime=0;
	private float blinkTime=0; // its own timer, so selfTime can reach 5
	private float moveSpeed=5;
	public void Update() {
		selfTime+=Time.deltaTime;
		blinkTime+=Time.deltaTime;
		transform.position+=Vector3.right*Time.deltaTime*moveSpeed;
		if(blinkTime>=0.1f) {
			renderer.enabled=!renderer.enabled;
			blinkTime=0;
		}
		if(selfTime>5) {
			gameObject.active=false;
		}
	}
	
	public void hurryUp() {
		Globals.soundPlayer.getSound("hurry").Play();
		// Restarts from the left at every call; hurryUp does not reset blinkTime.
		transform.localPosition=new Vector3(-10,0,10);
		gameObject.active=true;
		selfTime=0;
	}
}
