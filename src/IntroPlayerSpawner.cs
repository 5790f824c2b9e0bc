/*
 * Creates one intro figure per player, spaced 3 units apart, centred on x = 0, at z = -2.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;



public class IntroPlayerSpawner : MonoBehaviour {

	public GameObject fakePlayerPrefab;






	private void Start(){


		for (int i = 0; i < StartGame.nPlayers; i++) {

			// For 2 players, i = 0 gives -1.5 and i = 1 gives 1.5; for 3 players the positions are
			// -3, 0 and 3.
			float pos = (3*(-StartGame.nPlayers/2f + i) + 1.5f);

			GameObject fPlayer = Instantiate(fakePlayerPrefab);

			fPlayer.transform.position = new Vector3(pos,0,-2);
			fPlayer.GetComponent<IntroPlayer>().setStartPos(i,new Vector3(pos,0,-2));


		}

	
	}
	

}
