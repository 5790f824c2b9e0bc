/*
 * Switches from the intro to the Level scene when input 0 presses the action axis or after 8.5
 * seconds, whichever comes first.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using System.Collections;


public class IntroStartGame : MonoBehaviour {
		

	public void Start(){

		
		StartCoroutine("startGame");
	}


	public void Update(){
	
		if(Player.getInputDiscrete(0, AxisType.ACTION)){
			
			Application.LoadLevel("Level");
			
		}


	}
	
	public IEnumerator startGame(){
		
		yield return new WaitForSeconds(8.5f);
		
		Application.LoadLevel("Level");
		
	}



}
