using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemies, hurry up, falling enemies and lives, on the Level as the host builds it.
/// </summary>
public class EnemyJobsTests {
	// Game over posts the high scores: to nowhere, as nothing listens there
	public EnemyJobsTests() => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");

	// Just above the ground floor, under its shelves
	const float GROUND = 0.76f;

	// A new enemy of the named kind, as LevelCreator makes them, at (x, y)
	static Enemy spawn(string kind, float x, float y = GROUND) {
		GameObject go = (GameObject)Object.Instantiate(Play.one<LevelCreator>().enemyPrefabs.First(p => p.name == kind));
		go.transform.position = new Vector3(x, y, 0);
		return go.GetComponent<Enemy>();
	}

	// The level with its own enemies gone: only the test's are about
	static Player level(int players = 1) {
		Play.level(players);
		foreach (Enemy e in Play.all<Enemy>()) Object.Destroy(e.gameObject);
		Play.run(1);
		return Player.players[0];
	}

	static int near(string name, float x) => Engine.sceneObjects().Count(go => go.name == name + "(Clone)" && Mathf.Abs(go.transform.position.x - x) < 0.3f);

	[Fact]
	public void enemiesMoveSeeAndShootAsTheirClassesSay() {
		Player player = level();
		player.invulnerable = true;
		float px = player.transform.position.x;

		// Sighted one at a time: kind, x from the player, y, moves away (1) / closer (-1) / stays (0), shoots
		var sighted = new (string kind, float dx, float y, int away, bool shoots)[] {
			("SeekingWalking", 3, GROUND, -1, false),
			("FleeingWalking", 3, GROUND, 1, false),
			("AimingRunning", 3, GROUND, -1, false),
			("AimingRunning", -4, 2.5f, 0, false),   // on the shelf: not at the player's height
			("FollowShooter", 1.5f, GROUND, -1, false),   // close range: follows, no shooting
			("FollowShooter", 5, GROUND, 0, true),   // far range only: throws hammers
			("StandShooter", 5, GROUND, 0, true),   // turns to the player, throws lollipops
		};
		foreach (var (kind, dx, y, away, shoots) in sighted) {
			Enemy e = spawn(kind, px + dx, y);
			Play.seconds(1.25f);
			float moved = Mathf.Abs(e.transform.position.x - px) - Mathf.Abs(dx);
			if (away == 0) Assert.True(Mathf.Abs(moved) < 0.1f, kind + " moved " + moved);
			else Assert.True(moved * away > 0.5f, kind + " moved " + moved);
			Assert.Equal(shoots, Play.all<Projectile>().Any(p => p.owner == e));
			// A throw flies on level and clear of its unstunned thrower
			Vector3 at = e.transform.position;
			if (shoots) Assert.True(!e.isStunned() && Play.all<Projectile>().Any(p => p.owner == e && Mathf.Abs(p.transform.position.y - at.y) < 0.01f && Mathf.Abs(p.transform.position.x - at.x) > 1));
			// A left turn sets the model's y angle to turnAngle; its lollipop stuns the player
			if (kind == "StandShooter") {
				Assert.Equal(30f, e.transform.Find("Model").localEulerAngles.y, 3);
				Play.seconds(0.3f);
				Assert.True(player.isStunned());
			}
			foreach (Projectile p in Play.all<Projectile>()) if (p.owner == e) Object.Destroy(p.gameObject);
			Object.Destroy(e.gameObject);
			Play.run(1);
		}

		// Ticking ones together: idle for aiTickTime (5 s), then they act
		string[] kinds = { "StandingStill", "RandomWalking", "RandomJumping", "AlwaysJumping", "RandomFlying", "Trenino", "SpawningStill" };
		Enemy[] es = kinds.Select((k, i) => spawn(k, -6 + 2 * i, k == "RandomFlying" ? 3 : GROUND)).ToArray();
		FinalBoss boss = Globals.levelCreator.bossGo.GetComponent<FinalBoss>();
		boss.setActive();
		boss.transform.position = new Vector3(5, 1.3f, 0);
		// Hurt below 70% of its lives: phase 2
		for (int i = 0; i < 4; i++) boss.kill(1);
		Play.run(10);
		Vector3[] start = es.Select(e => e.transform.position).ToArray();
		float bossY = boss.transform.position.y;
		// A train: the first car and three followers, each following the one ahead
		var cars = Play.all<RandomWalkingTrenino>();
		Assert.Equal(4, cars.Count);
		Assert.Equal(3, cars.Count(c => c.followEnemy));

		// The boss's spawn clip event throws out a minion beside it
		Play.seconds(4.6f);
		Assert.Equal(1, near("Gattino", boss.transform.position.x - 0.75f));
		Play.seconds(0.2f);
		for (int i = 0; i < es.Length; i++) Assert.True((start[i] - es[i].transform.position).sqrMagnitude < 1e-4f, kinds[i]);
		Assert.Equal(0, near("Gattino", start[6].x));
		Play.seconds(0.6f);
		Vector3[] d = es.Select((e, i) => e.transform.position - start[i]).ToArray();
		Assert.True(d[0].sqrMagnitude < 1e-4f);   // StandingStill
		Assert.True(Mathf.Abs(d[1].x) > 1 && Mathf.Abs(d[1].y) < 0.01f);   // RandomWalking
		Assert.True(Mathf.Abs(d[2].x) > 1);   // RandomJumping
		Assert.True(d[3].y > 1);   // AlwaysJumping
		Assert.True(Mathf.Abs(d[4].x) > 1 && Mathf.Abs(d[4].y) > 1);   // RandomFlying: up or down too
		RandomWalkingTrenino car = cars.First(c => c.followEnemy == es[5]);
		Assert.True((car.transform.position.x - start[5].x) * d[5].x > 0.3f);   // Trenino: its follower comes after
		Assert.Equal(1, near("Gattino", start[6].x));   // SpawningStill

		// Phase 2: the boss jumps about
		foreach (Enemy e in Play.all<Enemy>()) if (e != boss) Object.Destroy(e.gameObject);
		float top = bossY;
		for (int f = 0; f < 240; f++) {
			Play.run(1);
			top = Mathf.Max(top, boss.transform.position.y);
		}
		Assert.True(top > bossY + 3);
	}

	[Fact]
	public void hurryUpAfterThirtySecondsOnAFloor() {
		Player player = level();
		GameObject text = GameObject.Find("Main Camera - Persp").transform.Find("HurryUpText").gameObject;
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Transform blubba = Play.one<BigBadBlubba>().transform;
		Play.seconds(29.5f);
		Assert.False(text.active);
		Assert.Equal(1f, music.pitch);
		Assert.Equal(-20f, blubba.position.y);

		Play.seconds(0.6f);
		Assert.True(text.active);
		Assert.Equal(1.2f, music.pitch);
		Assert.True(Globals.soundPlayer.getSound("hurry").isPlaying);
		// The big bad blubba rises to the player; its touch kills, lives or not
		Play.seconds(2);
		Assert.True(blubba.position.y > -12);
		Assert.True(player.isAlive());
		Play.seconds(2);
		Assert.True(player.isDying());
		// The text blinks across for 5 s, then goes
		Play.seconds(1.5f);
		Assert.False(text.active);
	}

	[Fact]
	public void fallingEnemyComesBackTwoFloorsUpAngrier() {
		Play.level();
		Enemy e = Play.one<Enemy>();
		// Below the view, nothing under it: it falls onto the camera's Respawner
		e.transform.position = GameObject.Find("Main Camera - Persp/Respawner").transform.position + Vector3.up * 3;
		Play.seconds(1);
		Assert.False(e.gameObject.active);
		Assert.Contains(e, Globals.levelCreator.agentsToSpawn[2]);
		Assert.InRange(e.transform.position.y, 25, 33);
		Assert.Equal(2, e.anger);
		Assert.True(e.rageParticles.enableEmission);

		// The player climbs a floor: floor 2 wakes, the enemy with it
		Play.one<Player>().transform.position = new Vector3(0, 30, 0);
		Play.seconds(1.5f);
		Assert.True(e.gameObject.active && e.isAlive());
		Assert.Equal(2, e.anger);

		// One with no stun mark or rage particles, against the left wall as the Respawner reaches it,
		// comes back two floors up, free to walk either way
		Transform respawner = GameObject.Find("Main Camera - Persp/Respawner").transform;
		Enemy bare = spawn("RandomWalking", -7, respawner.position.y + 3);
		bare.stunStatusGo = null;
		bare.rageParticles = null;
		Play.run(1);
		Globals.mainCameraTr.position += Vector3.up * 3;
		Play.run(1);
		Assert.Contains(bare, Globals.levelCreator.agentsToSpawn[3]);
		Play.one<Player>().transform.position = new Vector3(0, 42, 0);
		Play.seconds(1.5f);
		Assert.True(bare.isAlive() && bare.anger == 2);
		float x = bare.transform.position.x;
		bare.startGoLeft();
		Play.run(10);
		Assert.True(bare.transform.position.x < x - 0.5f);
	}

	[Fact]
	public void atTheTopEnemiesAndPlayersQueueOnTheTopFloor() {
		Player p1 = level(2), p2 = Player.players[1];
		// Floor 18: the boss on the top floor wakes
		p1.transform.position = p2.transform.position = new Vector3(0, 18 * 12.5f + 1, 0);
		Globals.mainCameraTr.position = new Vector3(0, 18 * 12.5f + 5, -20);
		Play.run(2);
		Assert.True(Globals.levelCreator.bossGo.active);
		Enemy e = spawn("StandingStill", 0, GameObject.Find("Main Camera - Persp/Respawner").transform.position.y);
		Play.run(2);
		Assert.False(e.gameObject.active);
		Assert.Contains(e, Globals.levelCreator.agentsToSpawn[19]);
		Assert.InRange(e.transform.position.y, 19 * 12.5f, 20 * 12.5f);
		p1.forceKill();
		Play.seconds(2.5f);
		Assert.True(p1.isDead() && p2.isAlive());
		Assert.Equal(1, Player.currentlyAlivePlayers);
		Assert.False(Globals.hsController.gameObject.active);
	}

	[Fact]
	public void enemyTouchCostsLivesAndAllDeadShowsHighScores() {
		Player p1 = level(2), p2 = Player.players[1];
		Enemy enemy = spawn("StandingStill", 6, 20);
		Play.run(1);
		void touch(params Player[] ps) {
			foreach (Player p in ps) {
				enemy.transform.position = p.transform.position;
				Play.run(1);
				enemy.transform.position = new Vector3(6, 20, 0);
				Play.run(1);
			}
		}
		int icons(Player p) => Engine.sceneObjects().Count(go => go.transform.parent == p.lifeCounter.transform);
		Assert.Equal(3, icons(p1));

		touch(p1, p2);
		Assert.Equal(2, icons(p1));
		Assert.True(p1.invulnerable && p1.isAlive());
		// Blinks white and its own colour
		Material body = p1.transform.Find("Model/Renderer").renderer.materials[1];
		var colors = Enumerable.Range(0, 60).Select(i => { Play.run(1); return body.color; }).Distinct().ToList();
		Assert.Contains(Color.white, colors);
		Assert.Equal(2, colors.Count);
		touch(p1);   // invulnerable
		Assert.Equal(2, icons(p1));
		Play.seconds(3);
		Assert.False(p1.invulnerable);
		touch(p1, p2);
		Assert.Equal(1, icons(p1));
		Play.seconds(4.1f);
		// The last life kills
		touch(p1);
		Assert.True(p1.isDying());
		Play.seconds(2.1f);
		Assert.True(p1.isDead() && !p1.gameObject.active);
		Assert.Equal(1, Player.currentlyAlivePlayers);

		// It waits dead on a higher floor; a living player touching it revives it
		p2.transform.position = new Vector3(0, 30, 0);
		Play.seconds(1.5f);
		Assert.True(p1.gameObject.active && p1.isDead());
		p2.transform.position = p1.transform.position;
		Play.run(1);
		Assert.True(p1.isAlive());
		Assert.Equal(2, Player.currentlyAlivePlayers);
		Play.seconds(2);   // the blink time left from its death ends

		// All dead: the high-score screen
		touch(p1, p2);
		Play.seconds(2.1f);
		Assert.Equal(0, Player.currentlyAlivePlayers);
		Assert.True(Globals.hsController.gameObject.active);
		Assert.True(Play.shows("TOP 5"));
	}
}
