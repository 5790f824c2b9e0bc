/*
 * Base for objects that must tell on which side of another collider they are. Update stores each
 * frame's position in a two-slot ring buffer and in lastX/lastLastX pairs. The checkAbove,
 * checkBelow, checkLeft and checkRight methods route, by a static mode shared by every instance,
 * to one of four tests: a centre comparison, a sweep from the previous position, a sweep over the
 * ring buffer, or a closest-point test. Subclasses that override Awake or Update must call the
 * base versions so that trans, model and the history stay filled.
 */
using UnityEngine;

public class CollidingObject : MonoBehaviour {
	
	public enum CollisionCheckMethod {SIMPLE, TEMPORAL, TEMPORAL_WINDOW, BOUNDING};
	/// <summary>
	/// Static, so every instance uses the same mode, and the one-argument check methods use it.
	/// </summary>
	private static CollisionCheckMethod checkMethod = CollisionCheckMethod.TEMPORAL;
	
	private static int COLLISION_CHECK_WINDOW_SIZE = 2; // Maximum value must be last_x, last_last_x
	/// <summary>
	/// Ring buffers of recent Update positions. collisionCheckIndex always points at the oldest
	/// slot, which is the next one to be overwritten.
	/// </summary>
	protected float[] lastXs = new float[COLLISION_CHECK_WINDOW_SIZE];
	protected float[] lastYs = new float[COLLISION_CHECK_WINDOW_SIZE];
	
	private int collisionCheckIndex;
	/// <summary>
	/// Scan cursor for the TemporalFixed checks. It lives in a field, so each check call overwrites
	/// it.
	/// </summary>
	private int tmpIndex;
	protected bool verbose = false;
	
	/// <summary>
	/// After each Update, lastX and lastY hold the position from that Update and lastLastX and
	/// lastLastY the one before it. The TEMPORAL tests use the older pair as the position before
	/// the move.
	/// </summary>
	protected float lastLastX;
	protected float lastX;
	protected float lastLastY;
	protected float lastY;
	
	// Public as player sees it
	public Transform trans;
	protected Transform model;
	protected Color myColor;
	
	// Current ability to be opaque, for player respawn and immunity times
	protected float colorAlpha = 1f;
	
	public virtual void Awake() {
		trans = transform;
		
		// setColor dereferences model, so a direct child named Model must be found here.
		model = trans.Find("Model");
	}
	
    /// <summary>
    /// Trace with a window of 2: Updates at x=1 then x=3 give lastXs=[1,3] and a cursor back at 0,
    /// the older value. They also give lastLastX=1 and lastX=3.
    /// </summary>
    public virtual bool Update() {
		lastXs[collisionCheckIndex] = trans.position.x;
		lastYs[collisionCheckIndex] = trans.position.y;
		
		lastLastX = lastX;
		lastX = trans.position.x;
		lastLastY = lastY;
		lastY = trans.position.y;
		
		collisionCheckIndex += 1;
		if (collisionCheckIndex == COLLISION_CHECK_WINDOW_SIZE) {
			collisionCheckIndex = 0;
		}
		
		return true;
	}
	
	public virtual void setColor(Color color) {
		// The alpha always comes from colorAlpha, so the caller's alpha is replaced, and myColor
		// keeps the replaced value.
		color.a = colorAlpha;
		if (model.renderer) model.renderer.material.color = color;
		myColor = color;
	}
	
	protected bool checkAbove(Collider other) {
		return checkAbove(other, checkMethod);
	}
	
	protected bool checkAbove(Collider other, CollisionCheckMethod mode) {
		bool retVal = false;
		switch (mode) {
		case CollisionCheckMethod.SIMPLE:
			retVal = checkAboveSimple(other);
			break;
		case CollisionCheckMethod.TEMPORAL:
			retVal = checkAboveTemporal(other);
			break;
		case CollisionCheckMethod.TEMPORAL_WINDOW:
			retVal = checkAboveTemporalFixed(other);
			break;
		case CollisionCheckMethod.BOUNDING:
			retVal = checkAboveBounding(other);
			break;
		default:
			break;
		}
		return retVal;
	}
	
	protected bool checkBelow(Collider other) {
		return checkBelow(other, checkMethod);
	}
		
	protected bool checkBelow(Collider other, CollisionCheckMethod mode) {
		bool retVal = false;
		switch (mode) {
		case CollisionCheckMethod.SIMPLE:
			retVal = checkBelowSimple(other);
			break;
		case CollisionCheckMethod.TEMPORAL:
			retVal = checkBelowTemporal(other);
			break;
		case CollisionCheckMethod.TEMPORAL_WINDOW:
			retVal = checkBelowTemporalFixed(other);
			break;
		case CollisionCheckMethod.BOUNDING:
			retVal = checkBelowBounding(other);
			break;
		default:
			break;
		}
		return retVal;
	}
	
	protected bool checkLeft(Collider other) {
		return checkLeft(other, checkMethod);
	}
		
	protected bool checkLeft(Collider other, CollisionCheckMethod mode) {
		bool retVal = false;
		switch (mode) {
		case CollisionCheckMethod.SIMPLE:
			retVal = checkLeftSimple(other);
			break;
		case CollisionCheckMethod.TEMPORAL:
			retVal = checkLeftTemporal(other);
			break;
		case CollisionCheckMethod.TEMPORAL_WINDOW:
			retVal = checkLeftTemporalFixed(other);
			break;
		case CollisionCheckMethod.BOUNDING:
			retVal = checkLeftBounding(other);
			break;
		default:
			break;
		}
		return retVal;
	}
	
	protected bool checkRight(Collider other) {
		return checkRight(other, checkMethod);
	}
		
	protected bool checkRight(Collider other, CollisionCheckMethod mode) {
		bool retVal = false;
		switch (mode) {
		case CollisionCheckMethod.SIMPLE:
			retVal = checkRightSimple(other);
			break;
		case CollisionCheckMethod.TEMPORAL:
			retVal = checkRightTemporal(other);
			break;
		case CollisionCheckMethod.TEMPORAL_WINDOW:
			retVal = checkRightTemporalFixed(other);
			break;
		case CollisionCheckMethod.BOUNDING:
			retVal = checkRightBounding(other);
			break;
		default:
			break;
		}
		return retVal;
	}
	
	/// <summary>
	/// SIMPLE compares centres only and ignores sizes and motion, so it always reports a side, even
	/// for deep overlaps.
	/// </summary>
	private bool checkAboveSimple(Collider other) {
		bool check = transform.position.y > other.transform.position.y;
		if (verbose) print("Above? " + check);
		return check;
	}
	
	private bool checkBelowSimple(Collider other) {
		bool check = transform.position.y < other.transform.position.y;
		if (verbose) print("Below? " + check);
		return check;
	}
	
	private bool checkRightSimple(Collider other) {
		bool check = transform.position.x > other.transform.position.x;
		if (verbose) print("Right? " + check);
		return check;
	}
	
	private bool checkLeftSimple(Collider other) {
		bool check = transform.position.x < other.transform.position.x;
		if (verbose) print("Left? " + check);
		return check;
	}
	
	/// <summary>
	/// True when this object's bottom edge was at or above the other's top edge at the older stored
	/// Update and is now at or below it, so it has crossed onto the top surface. Half sizes come
	/// from localScale. Example: own height 1 and the other at y=0 with height 1 (top 0.5).
	/// lastLastY=1.2 gives a bottom of 0.7 &gt;= 0.5, and the current y=0.9 gives 0.4 &lt;= 0.5, so
	/// the result is true.
	/// </summary>
	private bool checkAboveTemporal(Collider other) {
		bool check = lastLastY - trans.localScale.y/2f >= other.transform.position.y + other.transform.localScale.y/2f &&
						trans.position.y - trans.localScale.y/2f <= other.transform.position.y + other.transform.localScale.y/2f;
		if (verbose) print("Above? " + check);
		return check;
	}
	
	/// <summary>
	/// Mirror of the above: the top edge rising through the other's bottom edge.
	/// </summary>
	private bool checkBelowTemporal(Collider other) {
		bool check = lastLastY + trans.localScale.y/2f <= other.transform.position.y - other.transform.localScale.y/2f &&
						trans.position.y + trans.localScale.y/2f >= other.transform.position.y - other.transform.localScale.y/2f;
		if (verbose) print("Below? " + check);
		return check;
	}
	
	/// <summary>
	/// The same crossing test on x, with the left edge passing the other's right edge.
	/// checkLeftTemporal mirrors it.
	/// </summary>
	private bool checkRightTemporal(Collider other) {
		bool check = lastLastX - trans.localScale.x/2f >= other.transform.position.x + other.transform.localScale.x/2f &&
						trans.position.x - trans.localScale.x/2f <= other.transform.position.x + other.transform.localScale.x/2f;
		if (verbose) print("Right? " + check);
		return check;
	}
	
	private bool checkLeftTemporal(Collider other) {
		bool check = lastLastX + trans.localScale.x/2f <= other.transform.position.x - other.transform.localScale.x/2f &&
						trans.position.x + trans.localScale.x/2f >= other.transform.position.x - other.transform.localScale.x/2f;
		if (verbose) print("Left? " + check);
		return check;
	}
	
	// Ho calcolato temporaneamente le possibilite' sul le ultime due posizioni x e tutte le successive calcolabili, per verificare meglio il superamento dei Rect
	private bool checkAboveTemporalFixed(Collider other) {
		Transform tmpTrans = other.transform;
		float tmpY = tmpTrans.localScale.y/2f;
		float tmpTransY = tmpTrans.position.y;
		float halfYscale = trans.localScale.y/2f;
		float thisY = trans.position.y;
		bool check = false;
		float mostBelow = thisY;
		tmpIndex = collisionCheckIndex;
		while (true) {
			mostBelow = lastYs[tmpIndex];
			check = mostBelow - halfYscale > tmpTransY + tmpY && 
					thisY - halfYscale < tmpTransY + tmpY;
			if (check) {
				break;
			}
			tmpIndex += 1;
			if (tmpIndex == COLLISION_CHECK_WINDOW_SIZE) {
				tmpIndex = 0;
			}
			// A full circle means every slot failed, so check stays false.
			if (tmpIndex == collisionCheckIndex) {
				break;
			}
		}
		if (verbose) print("Above? " + check);
		return check;
	}
	
	/// <summary>
	/// This method and the Right and Left variants repeat the ring scan with the edges swapped and
	/// with non-strict comparisons.
	/// </summary>
	private bool checkBelowTemporalFixed(Collider other) {
		Transform tmpTrans = other.transform;
		float tmpY = tmpTrans.localScale.y/2f;
		float tmpTransY = tmpTrans.position.y;
		float halfYscale = trans.localScale.y/2f;
		float thisY = trans.position.y;
		bool check = false;
		float mostTop = thisY;
		tmpIndex = collisionCheckIndex;
		while (true) {
			mostTop = lastYs[tmpIndex];
			check = mostTop + halfYscale <= tmpTransY - tmpY && 
					thisY + halfYscale >= tmpTransY - tmpY;
			if (check) {
				break;
			}
			tmpIndex += 1;
			if (tmpIndex == COLLISION_CHECK_WINDOW_SIZE) {
				tmpIndex = 0;
			}
			if (tmpIndex == collisionCheckIndex) {
				break;
			}
		}
		if (verbose) print("Below? " + check);
		return check;
	}
	
	private bool checkRightTemporalFixed(Collider other) {
		Transform tmpTrans = other.transform;
		float tmpX = tmpTrans.localScale.x/2f;
		float tmpTransX = tmpTrans.position.x;
		float halfXscale = trans.localScale.x/2f;
		float thisX = trans.position.x;
		bool check = false;
		float mostLeft = thisX;
		tmpIndex = collisionCheckIndex;
		while (true) {
			mostLeft = lastXs[tmpIndex];
			check = mostLeft - halfXscale >= tmpTransX + tmpX && 
					thisX - halfXscale <= tmpTransX + tmpX;
			if (check) {
				break;
			}
			tmpIndex += 1;
			if (tmpIndex == COLLISION_CHECK_WINDOW_SIZE) {
				tmpIndex = 0;
			}
			if (tmpIndex == collisionCheckIndex) {
				break;
			}
		}
		if (verbose) print("Right? " + check);
		return check;
	}
	
	private bool checkLeftTemporalFixed(Collider other) {
		Transform tmpTrans = other.transform;
		float tmpX = tmpTrans.localScale.x/2f;
		float tmpTransX = tmpTrans.position.x;
		float halfXscale = trans.localScale.x/2f;
		float thisX = trans.position.x;
		bool check = false;
		float mostRight = thisX;
		tmpIndex = collisionCheckIndex;
		while (true) {
			mostRight = lastXs[tmpIndex];
			check = mostRight + halfXscale <= tmpTransX - tmpX && 
					thisX + halfXscale >= tmpTransX - tmpX;
			if (check) {
				break;
			}
			tmpIndex += 1;
			if (tmpIndex == COLLISION_CHECK_WINDOW_SIZE) {
				tmpIndex = 0;
			}
			if (tmpIndex == collisionCheckIndex) {
				break;
			}
		}
		if (verbose) print("Left? " + check);
		return check;
	}
	
	private bool checkAboveBounding(Collider other) {
		// ClosestPointOnBounds clamps this position onto the other's axis-aligned bounds, and a
		// clamped point above the other's centre counts as above. A position inside the bounds
		// comes back unchanged, so the test then reduces to comparing centres.
		Vector3 closest = other.ClosestPointOnBounds(transform.position);
		bool check = other.transform.position.y < closest.y;
		if (verbose) print("Above? " + check);
		return check;
	}
	
	/// <summary>
	/// The Below, Right and Left variants flip the comparison or switch to x.
	/// </summary>
	private bool checkBelowBounding(Collider other) {
		Vector3 closest = other.ClosestPointOnBounds(transform.position);
		bool check = other.transform.position.y > closest.y;
		if (verbose) print("Below? " + check);
		return check;
	}
	
	private bool checkRightBounding(Collider other) {
		Vector3 closest = other.ClosestPointOnBounds(transform.position);
		bool check = other.transform.position.x < closest.x;
		if (verbose) print("Right? " + check);
		return check;
	}
	
	private bool checkLeftBounding(Collider other) {
		Vector3 closest = other.ClosestPointOnBounds(transform.position);
		bool check = other.transform.position.x > closest.x;
		if (verbose) print("Left? " + check);
		return check;
	}
}
