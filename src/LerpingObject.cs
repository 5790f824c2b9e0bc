/*
 * Moves an object between two local positions: lerpVal goes from 0 (back) to 1 (forward) at
 * lerpSpeed per second, so at speed 1 a full trip takes one second. Derived classes set both
 * positions and may override pushForward and pullBack.
 */
using UnityEngine;

public class LerpingObject : MonoBehaviour {
	private bool lerpActive=false;
	private float lerpVal=0;
	private int lerpDir=1; // or -1
	protected Vector3 lerpForwardLocalPos, lerpBackLocalPos;
	protected int lerpSpeed=1;
	
	public virtual void Update() {
		if(lerpActive) {
			lerpVal+=Time.deltaTime*lerpDir*lerpSpeed;
			// Clamps at the end, applies the position once more and stops updating until the next
			// push or pull.
			if(lerpDir==1 && lerpVal>=1) {
				lerpVal=1;
				lerpActive=false;
			} else if(lerpDir==-1 && lerpVal<=0) {
				lerpVal=0;
				lerpActive=false;
			}
			updateTransforms();
		}
	}
	
	private void updateTransforms() {
		transform.localPosition=Vector3.Lerp(lerpBackLocalPos, lerpForwardLocalPos, lerpVal);
	}
	
	// metodi da chiamare esternamente
	public void togglePos() {
		// Reverses the last direction chosen, even if the move is still under way.
		if(lerpDir==1){
			pullBack();
		} else {
			pushForward();
		}
	}
	/// <summary>
	/// Jumps to the forward end: the active flag set by pushForward makes the next Update apply
	/// lerpVal 1 and then stop.
	/// </summary>
	public void setForward() {
		pushForward();
		lerpVal=1;
	}
	public void setBack() {
		pullBack();
		lerpVal=0;
		lerpActive=true;
	}
	
	// metodi lanciabili da classi derivate per determinare l'end-logic
	virtual public void pushForward() {
		lerpDir=1;
		lerpActive=true;
	}
	virtual public void pullBack () {
		lerpDir=-1;
		lerpActive=true;
	}
}
