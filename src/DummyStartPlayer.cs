using UnityEngine;
using System;
using Random = UnityEngine.Random;



public class DummyStartPlayer : MonoBehaviour {


	public GameObject playerGo,bubbleGo;
	public Animation anim;
	
	
	float selfTime;

	public void Awake(){
		anim.Play("idle");
	}


	public void Update(){
		selfTime+=Time.deltaTime;
		// The scale grows from zero to half size over the first second, then stays at half because
		// Lerp clamps its parameter at 1.
		transform.localScale = Vector3.Lerp(Vector3.zero,Vector3.one*0.5f,selfTime);
	}



	public void setColor(Color col){


		// Material slots 1 to 3 must exist on the renderer; slot 1 takes the player colour and
		// slots 2 and 3 take its inverse.
		playerGo.renderer.materials[1].color = col;
		playerGo.renderer.materials[2].color = invertColor(col);
		playerGo.renderer.materials[3].color = invertColor(col);
		
		// Only the bubble is half transparent: invertColor returns alpha 1, so the alpha is set after it.
		col = invertColor(col);
		col.a = 0.5f;
		bubbleGo.renderer.material.color = col;

	}


	Color invertColor(Color col){
		return new Color(1-col.r,1-col.g,1-col.b,1f);
	}
}
