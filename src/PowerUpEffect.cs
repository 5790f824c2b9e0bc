using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A power-up asset: while active, the player is invincible and/or shoots another projectile
/// (e.g. the growing BigBabol), as the fields say. One asset may be active on several players.
/// </summary>
public class PowerUpEffect : MonoBehaviour {
	
	// Invincible players take no hits and kill enemies by touch
	public bool invincible;
	// Null keeps the player's own projectile
	public GameObject projectilePrefab;
	
	// The projectile each player had before, given back on deactivation
	private Dictionary<Player, GameObject> oldProjectilePrefabs = new Dictionary<Player, GameObject>();
	
	public void activatePowers(Player player) {
		if(invincible) {
			player.invincible = true;
			player.invulnerable = true;
		}
		if(projectilePrefab) {
			oldProjectilePrefabs[player] = player.projectilePrefab;
			player.setProjectilePrefab(projectilePrefab);
		}
	}
	
	public void deactivatePowers(Player player) {
		if(invincible) {
			player.invincible = false;
			player.invulnerable = false;
		}
		if(oldProjectilePrefabs.ContainsKey(player)) {
			player.setProjectilePrefab(oldProjectilePrefabs[player]);
			oldProjectilePrefabs.Remove(player);
		}
	}
}
