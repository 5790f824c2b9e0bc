/*
 * Intro-screen player figure: setStartPos records a centre and tints the figure from
 * StartGame.playerColors, and Update circles it around that centre.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;



public class IntroPlayer : MonoBehaviour {


	Vector3 startPos;
	public GameObject playerGo,bubbleGo;


	private void Start(){





	}


	public void setColor(Color col){


		playerGo.renderer.materials[1].color = col;
		playerGo.renderer.materials[2].color = invertColor(col);
		playerGo.renderer.materials[3].color = invertColor(col);

		col = invertColor(col);
		col.a = 0.5f;
		bubbleGo.renderer.material.color = col;
		
	}



	public void setStartPos(int playerId, Vector3 startPos){
		this.startPos = startPos;
		setColor(StartGame.playerColors[playerId]);
	}



	private void Update(){
		
		// Radius 0.5 at 2 radians per second, about one lap every 3.14 seconds; since it is driven
		// by Time.time, all figures move in step.
		transform.position = startPos + new Vector3(Mathf.Cos(Time.time*2)*0.5f,Mathf.Sin(Time.time*2)*0.5f,0);
		
	}




	Color invertColor(Color col){
		return new Color(1-col.r,1-col.g,1-col.b,1f);
	}
	

}
