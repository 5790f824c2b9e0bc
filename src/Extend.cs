/*
 * Tracks six collectible letter objects: all are hidden at Start, getLetter shows one by index (0
 * to 5), isFinished reports whether every one is showing, and reset hides them all again.
 */
using UnityEngine;

public class Extend : MonoBehaviour {

	public GameObject E1;
	public GameObject X;
	public GameObject T;
	public GameObject E2;
	public GameObject N;
	public GameObject D;
	 
	GameObject[] letters;
	
	void Start () {
		letters=new GameObject[6];
		
		letters[0]=E1;
		E1.active=false;
		
		letters[1]=X;
		X.active=false;
		
		letters[2]=T;
		T.active=false;
		
		letters[3]=E2;
		E2.active=false;
		
		letters[4]=N;
		N.active=false;
		
		letters[5]=D;
		D.active=false;
	}
	
	public void getLetter(int letterIndex) {
		// Once all six are showing, further pickups are ignored until reset is called.
		if(isFinished()) return;
		letters[letterIndex].active=true;
	}
	
	public bool isFinished() {
		bool areLetterAllOn=true;
		foreach(GameObject go in letters) {
			// Stops at the first hidden letter, so true comes back only when all six are active.
			areLetterAllOn&=go.active;
			if(!areLetterAllOn) {
				return false;
			}
		}
		return true;//è finito
	}
	
	public void reset() {
		foreach(GameObject go in letters) {
			go.active=false;
		}
	}
}
