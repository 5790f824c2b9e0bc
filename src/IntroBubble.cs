/*
 * Intro-screen bubble that moves along the direction set by setDir at fleeingSpeed units per
 * second, growing from 0.2 scale by 0.5 per second.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;



public class IntroBubble : MonoBehaviour {



	Vector3 direction;

	public float tangentSpeed;
	public float fleeingSpeed = 2;

	
	private void Awake(){

		transform.localScale = Vector3.one*0.2f;
	
	}


	private void Update(){
	
		transform.localPosition += direction*Time.deltaTime*fleeingSpeed;
		transform.localScale += Vector3.one*Time.deltaTime*0.5f;
	}


	public void setDir(Vector3 direction){

		this.direction= direction;
	}
}
