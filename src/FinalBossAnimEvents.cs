/*
 * Forwards spawnGattino calls made on this object to the assigned boss.
 */
using UnityEngine;

public class FinalBossAnimEvents : MonoBehaviour {
	
	public FinalBoss boss;
	
	public void spawnGattino() {
		boss.spawnGattino();
	}
	
}
