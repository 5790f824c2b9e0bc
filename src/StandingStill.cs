/*
 * An Enemy subtype whose only change is its dark grey color.
 */
using UnityEngine;

public class StandingStill : Enemy {

	public StandingStill() {
	}
	
	override public Color getEnemyColor() {
		return new Color(0.2f,0.2f,0.2f,1f);//dark grey
	}
}
