using UnityEngine;

public class BonusText : MonoBehaviour {
	/// <summary>
	/// Floating bonus text rises at a constant 5 units per second.
	/// </summary>
	private float moveSpeed = 5f;
	
	// Update is called once per frame
	public void Update () {
		transform.position += Vector3.up*Time.deltaTime*moveSpeed;
	}
}
