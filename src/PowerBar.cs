/*
 * Shows a power-up's remaining time as a bar that shrinks toward its left edge. Start records the
 * editor scale and position as full and derives an empty state with zero width shifted left by the
 * full width. setFull restarts the shrink over a given number of seconds, and Update lerps from
 * full to empty until setEmpty hides it.
 */
using UnityEngine;

public class PowerBar : MonoBehaviour {

	private Vector3 fullScale;
	private Vector3 emptyScale;
	private Vector3 fullPos;
	private Vector3 emptyPos;
	private bool powered = false;

	private float lerpValue;
	private float speed;
		
	// Use this for initialization
	void Start () {
		fullScale = transform.localScale;
		fullPos = transform.localPosition;

		emptyScale = transform.localScale;
		emptyScale.x = 0;
		emptyPos = transform.localPosition;
		// Shifts the empty position left by the bar's full x scale.
		emptyPos.x -= transform.localScale.x;

		setEmpty();
	}

	// Update is called once per frame
	void Update () {
		if (powered)
		{
			lerpValue -= Time.deltaTime * speed;
			// lerpValue falls from 1 to 0, so position and scale move from full to empty together.
			transform.localPosition = Vector3.Lerp(emptyPos, fullPos, lerpValue);
			transform.localScale = Vector3.Lerp(emptyScale, fullScale, lerpValue);
			if (lerpValue < 0)
			{
				setEmpty();
			}
		}
	}

	public void setFull(int duration)
	{
		transform.localScale = fullScale;
		transform.localPosition = fullPos;
		// Rate in lerp units per second; a duration of 10 gives 0.1, so the bar empties in 10
		// seconds.
		speed = 1.0f / duration;

		powered = true;
		lerpValue = 1.0f;
		gameObject.SetActiveRecursively(true);
	}

	public void setEmpty()
	{
		transform.localScale = emptyScale;
		transform.localPosition = emptyPos;

		powered = false;
		lerpValue = 0.0f;
		// Deactivating the object also stops Update until setFull activates it again.
		gameObject.SetActiveRecursively(false);
	}
}
