using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a floor: moving, shooting, bonuses, climbing and power-ups, in the Level as the host
/// builds it (seed 1: the player lands on the ground at x = -1.25; a shelf at y = 1.5 ends at
/// x = -2.25 on its left; a platform at y = 19 spans x = -1.25..0.25).
/// </summary>
public class PlayJobsTests {
	static void near(float expected, float actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);

	[Fact]
	public void walkJumpLandShootAndGrowBigBabol() {
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try {
			Play.level();
			Player p = Play.one<Player>();
			// Its model has no animation: it shoots all the same
			UnityEngine.Object.Destroy(p.transform.Find("Model").animation);
			Play.run(40);
			near(0.7225f, p.transform.position.y);

			// A bubble flies off the way the player faces (right)
			Play.tap("P1_fire");
			Bubble bubble = Play.all<Bubble>().Single(b => b.owner == p);
			Play.run(6);
			Assert.Null(bubble.transform.parent);
			Assert.True(bubble.transform.position.x > p.transform.position.x + 1.5f);

			// BigBabol: held fire grows it as the player's child, the player does not pop it,
			// and MAX_GROW_DELAY releases it (floated clear of the player by then: one released
			// beside its owner is popped by it)
			p.startPowerUp(Globals.levelCreator.bonusPrefab.GetComponent<Bonus>().powerUp, 10);
			Play.run(15);
			Input.setAxis("P1_fire", 1);
			Play.run(1);
			BigBabol babol = Play.one<BigBabol>();
			float size = babol.transform.localScale.x;
			Play.seconds(1.5f);
			Assert.Same(p.transform, babol.transform.parent);
			Assert.True(babol.transform.localScale.x > 2 * size);
			Play.seconds(0.6f);
			Assert.Null(babol.transform.parent);
			Input.setAxis("P1_fire", 0);
			float x = babol.transform.position.x;
			Play.run(5);
			Assert.True(babol && babol.transform.position.x > x + 1);

			// A held BigBabol's catch holds
			Input.setAxis("P1_fire", 1);
			Play.run(15);
			Enemy enemy = Play.one<Enemy>();
			enemy.transform.position = p.transform.position + Vector3.right;
			Play.run(1);
			Assert.True(enemy.isCaught());
			Play.seconds(1);
			Assert.True(enemy.isCaught());
			Input.setAxis("P1_fire", 0);
			Play.run(2);
			p.removeCurrentPowerUp();

			// Walk left under the shelf, jump, land on it and stay there
			Input.setAxis("P1_horiz", -1);
			Play.run(30);
			Input.setAxis("P1_horiz", 0);
			Assert.True(p.transform.position.x < -3);
			Play.tap("P1_vert");
			Play.run(90);
			near(2.2225f, p.transform.position.y);
			Play.run(60);
			near(2.2225f, p.transform.position.y);
			Assert.Equal("", errors.ToString());
		} finally {
			Console.SetError(stderr);
		}
	}

	[Fact]
	public void bonusPickupRaisesScoreAndFloatsItsText() {
		Play.level();
		Player p = Play.one<Player>();
		Play.run(40);
		TextMesh score = p.scorer.GetComponent<TextMesh>();
		Assert.Equal("Player 1\n0", score.text);
		// The fruit an enemy drops as the second kill of a combo, on the ground ahead
		GameObject fruit = (GameObject)UnityEngine.Object.Instantiate(Globals.levelCreator.enemyPrefabs[0].GetComponent<Enemy>().bonusPrefab);
		fruit.GetComponent<Bonus>().setGrade(2);
		fruit.transform.position = p.transform.position + Vector3.right * 2;
		Input.setAxis("P1_horiz", 1);
		Play.run(30);
		Input.setAxis("P1_horiz", 0);

		Assert.False(fruit);
		Assert.Equal("Player 1\n200", score.text);
		BonusText label = Play.one<BonusText>();
		Assert.Equal("+ 200", label.GetComponent<TextMesh>().text);
		float y = label.transform.position.y;
		Play.run(30);
		near(y + 2.5f, label.transform.position.y);
	}

	[Fact]
	public void climbingMovesTheCameraAndWakesTheNextFloor() {
		Play.level();
		Player p = Play.one<Player>();
		Transform cam = Globals.mainCameraTr;
		Material background = cam.GetComponent<FollowCamera>().bgMaterial;
		Play.run(40);
		float camY = cam.position.y;
		Color color = background.color;
		var floor2 = Globals.levelCreator.agentsToSpawn[2];
		Assert.All(floor2, e => Assert.False(e.gameObject.active));
		Assert.DoesNotContain(Play.all<Bubble>(), b => b.transform.position.y > 25);

		// Up on a platform of floor 1
		p.transform.position = new Vector3(-0.25f, 20, 0);
		Play.seconds(2);
		near(19.7225f, p.transform.position.y);
		Assert.True(cam.position.y > camY + 9);
		Assert.Equal(1, Globals.difficultyMenager.difficultyLevel);
		Assert.All(floor2, e => Assert.True(e.gameObject.active));
		Assert.Equal(4, Play.all<Bubble>().Count(b => b.transform.position.y > 25));
		Assert.NotEqual(color, background.color);
	}

	[Fact]
	public void powerUpRunsOutWithItsBarOrIsDropped() {
		Play.level();
		Player p = Play.one<Player>();
		Play.run(40);
		GameObject bubble = p.projectilePrefab, bar = p.powerBar.gameObject;
		Assert.False(bar.active);
		// The floor bonus placed ahead, and walked into
		void take(int dir) {
			GameObject bonus = (GameObject)UnityEngine.Object.Instantiate(Globals.levelCreator.bonusPrefab);
			bonus.transform.position = p.transform.position + Vector3.right * 2 * dir;
			Input.setAxis("P1_horiz", dir);
			Play.run(30);
			Input.setAxis("P1_horiz", 0);
			Assert.False(bonus);
		}

		take(1);
		Assert.True(p.invincible && p.invulnerable);
		Assert.Equal("BigBabol", p.projectilePrefab.name);
		Assert.True(bar.active);
		float full = bar.transform.localScale.x;
		Play.seconds(5);
		Assert.InRange(bar.transform.localScale.x, 0.4f * full, 0.6f * full);
		// Fire held as it runs out: the growing BigBabol is let go, the next shot is a plain bubble
		Play.seconds(4);
		Input.setAxis("P1_fire", 1);
		Play.seconds(1.2f);
		Assert.False(bar.active);
		Assert.False(p.invincible || p.invulnerable);
		Assert.Same(bubble, p.projectilePrefab);
		Assert.DoesNotContain(Play.all<BigBabol>(), b => b.transform.parent == p.transform);
		Play.seconds(0.3f);
		Assert.Contains(Play.all<Bubble>(), b => b.owner == p && !(b is BigBabol));
		Input.setAxis("P1_fire", 0);

		// Taken again, DOWN drops it at once
		take(-1);
		Assert.True(bar.active && p.invincible);
		Play.tap("P1_vert", -1);
		Assert.False(bar.active);
		Assert.False(p.invincible || p.invulnerable);
		Assert.Same(bubble, p.projectilePrefab);
	}
}
