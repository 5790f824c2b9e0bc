/*
 * Rotating emitter that, every spawnDelay seconds, releases four intro bubbles along its current
 * up, down, right and left axes, so successive bursts fan out as it turns.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;



public class SpawnIntroBubbles : MonoBehaviour {


	public GameObject introBubblePrefab;

	float selfTime;
	public float spawnDelay = 1f;
	public float rotationSpeed = 5;

	private void Awake(){
		// Starting the timer at spawnDelay makes the first burst fire on the first Update with a
		// nonzero frame time.
		selfTime = spawnDelay;
	}

	private void Update(){
	
		transform.RotateAround(Vector3.forward,rotationSpeed * Time.deltaTime);

		selfTime += Time.deltaTime;

		if (selfTime > spawnDelay) {

			selfTime = 0;
			spawnBubble(transform.up);
			spawnBubble(-transform.up);
			spawnBubble(transform.right);
			spawnBubble(-transform.right);
		}



	}


	void spawnBubble(Vector3 dir){
	
		IntroBubble importantBubble = Instantiate(introBubblePrefab).GetComponent<IntroBubble>();
		importantBubble.transform.position = transform.position;
		importantBubble.setDir(dir);
	}


}
