/*
 * Water droplets form a trail. In its first Update each droplet spawns one follower carrying a
 * count one lower, and followers ease toward their parent each frame. Only the head droplet moves
 * through the level grid: it falls into empty slots, otherwise moves sideways, and turns around
 * when blocked. After two seconds the head starts dying, which passes down the chain. Enemies
 * touched while spawning or alive are caught and parented to a droplet, then killed when that
 * droplet dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Water : Projectile {

	public GameObject dropletPrefab;
	private List<Agent> caughtAgents;
	private int travelXDir;
	private Vector3 travelingDirection;
	private Vector3 lastRecordPosition;

	private float TRAVEL_SPEED = 10f;
	private float DISAPPEAR_DELAY = 2f;

	private Water parentDroplet;
	private Water spawnedDroplet;
	private int spawnInstances = 10;

	public override void Awake () {
		base.Awake ();
		SPAWN_DURATION = 0f;
		DYING_DURATION = 0f;
		caughtAgents = new List<Agent> ();
		travelXDir = 1;
	}

	void createTrail (Vector3 spawnPos) {
		GameObject newDroplet = Instantiate (dropletPrefab);
		newDroplet.transform.position = spawnPos;
		newDroplet.GetComponent<Water> ().setFollowing (this);
		newDroplet.GetComponent<Water> ().spawnInstances = spawnInstances - 1;
		newDroplet.GetComponent<Water> ().setSpawning ();
		spawnedDroplet = newDroplet.GetComponent<Water> ();

		// Zeroing the count makes each droplet spawn only one follower. Starting from the default
		// of 10, the followers carry counts 9 down to 0, ten in all.
		spawnInstances = 0;
	}

	void setFollowing (Water parentDroplet) {
		this.parentDroplet = parentDroplet;
	}

	public override bool Update () {
		if (!base.Update ()) {
			return false;
		}

		if (spawnInstances > 0) {
			createTrail (transform.position);
		}

		if (parentDroplet != null) {
			// Closes 30% of the remaining gap each frame.
			transform.position = Vector3.Lerp (transform.position, parentDroplet.trans.position, 0.3f);
		}else{
			//query level
			Slot slot = LevelCreator.getSlot (transform.position);

			Slot slotBelow = LevelCreator.getSlot (transform.position + Vector3.up * -0.5f);
			// A slot value of 0 counts as passable.
			if (LevelCreator.getSlotValue (slotBelow) == 0) {
				travelingDirection = Vector3.up * -0.5f;
				transform.position += Vector3.up * (-TRAVEL_SPEED * Time.deltaTime);
			} else if (LevelCreator.getSlotValue (transform.position + Vector3.right * 0.5f * travelXDir) == 0) {
				travelingDirection = Vector3.right * 0.5f;
				transform.position += Vector3.right * travelXDir * TRAVEL_SPEED * Time.deltaTime;
			} else {
				travelingDirection = Vector3.right * -0.5f;
				travelXDir = travelXDir * -1;
			}

			if (life >= DISAPPEAR_DELAY) {
				setDying ();
			}
		}

		return true;
	}

	public override void doShootLogic(Vector3 ownerDirection, float ownerShootSpeed) {
		setVelocity(Vector3.zero);
	}

	public override void doDeadLogic () {
		Destroy (this.gameObject);
	}

	public override void doDyingLogic () {
		if (spawnedDroplet) {
			spawnedDroplet.setDying ();
		}

		//count enemies already caught further down the trail, then keep counting
		int hitCount = getAlreadyHitEnemies ();
		foreach (Agent enemy in caughtAgents) {
			hitCount++;
			enemy.kill (hitCount);
		}
	}

	public int getAlreadyHitEnemies(){
		if (spawnedDroplet != null) {
			return spawnedDroplet.getHitEnemies ();
		}
		return 0;
	}

	// This droplet's catches and those of every droplet after it
	public int getHitEnemies(){
		return caughtAgents.Count + getAlreadyHitEnemies ();
	}

	public override void hitEnemy (Collider other) {
		switch (state) {
		case State.Spawning:
		case State.Alive:

			Agent otherAgent = other.gameObject.GetComponent<Agent> ().setCaught (trans);
			if (otherAgent) {
				caughtAgents.Add (otherAgent);
				otherAgent.transform.parent = transform;
			}
			break;
		}
	}
}
