/*
 * Raises its object upward at a speed switched between zero and a fixed maximum, starting from a
 * point far below; it stays put until hurryUp, and the Eating clip runs twice as fast while
 * hurrying.
 */
using UnityEngine;

public class BigBadBlubba : MonoBehaviour {
	private const float MIN_SPEED = 0f;
	private const float MAX_SPEED = 5f;
	private const float START_Y = -20f;
	
	private float speed;
	
	// Use this for initialization
	void Start () {
		transform.position = new Vector3(0f, START_Y, 4f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += Vector3.up*speed*Time.deltaTime;
	}
	
	public void hurryUp() {
		speed = MAX_SPEED;
		animation["Eating"].speed = 2f;
	}
	
	public void slowDown() {
		speed = MIN_SPEED;
		animation["Eating"].speed = 1f;
	}
}
