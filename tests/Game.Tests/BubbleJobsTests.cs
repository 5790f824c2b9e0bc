using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Bubbles: catching and popping enemies, the items they hold, the EXTEND letters.
/// </summary>
public class BubbleJobsTests {
	// A private or protected field of a game object, for what the game keeps but does not show
	static object field(object x, string name) => x.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(x);

	// Player 1 shoots a bubble at E, put 2 units in front of it; returns the bubble holding E
	static Bubble trap(Player p, Enemy e) {
		Play.run(12);
		e.transform.position = p.transform.position + Vector3.right * 2;
		Play.tap("P1_fire");
		Play.run(6);
		Assert.True(e.isCaught());
		return e.transform.parent.GetComponent<Bubble>();
	}

	// Player 1 pops a level bubble holding ITEM (LevelCreator.createBubble with the host's prefab); returns the item
	static Projectile pop(string item) {
		LevelCreator level = Play.one<LevelCreator>();
		level.createBubble(Play.one<Player>().transform.position + Vector3.up * 0.3f, level.inBubbleProjectilePrefabs.First(g => g && g.name == item));
		Projectile held = Play.all<Bubble>().Last().caughtProjectile;
		Play.run(2);
		Assert.Null(held.transform.parent);
		return held;
	}

	[Fact]
	public void bubbleTrapsEnemyPopsInChainOrLetsItEscape() {
		Play.level();
		Player p = Play.one<Player>();
		Enemy[] e = Play.all<Enemy>().ToArray();
		Assert.Equal(2, e.Length);

		// Left alone: it floats up, after a second drifts with the wind, after 5 s the enemy escapes angrier
		Bubble b = trap(p, e[0]);
		Vector3 at = b.transform.position;
		Play.seconds(0.9f);
		Assert.Equal(at.x, b.transform.position.x, 3);
		Assert.True(b.transform.position.y > at.y + 0.8f);
		Play.seconds(1f);
		Assert.True(Mathf.Abs(b.transform.position.x - at.x) > 0.5f);
		Play.seconds(3.2f);
		Assert.True(e[0].isAlive());
		Assert.Equal(2, e[0].anger);
		Assert.True(b == null);

		// Two touching bubbles: the player pops one, the other pops with it, the second kill is worth more
		Bubble b0 = trap(p, e[0]), b1 = trap(p, e[1]);
		b0.transform.position = p.transform.position + Vector3.up * 0.3f;
		b1.transform.position = p.transform.position + Vector3.up * 1.2f;
		Play.run(2);
		Assert.True(e[0].isDying() && e[1].isDying());
		Assert.Equal(2, field(p, "enemiesKilled"));
		Assert.Equal(10 + 20, p.scorer.getTotalScore());
		Play.seconds(4);
		Assert.True(e[0] == null && e[1] == null);
		string[] drops = Play.all<Bonus>().Where(x => x.name.StartsWith("Fruit")).Select(x => x.bonusTextGo.GetComponent<TextMesh>().text).OrderBy(t => t).ToArray();
		Assert.Equal(new[] { "+ 100", "+ 200" }, drops);
	}

	[Fact]
	public void poppedItemsDoWhatTheirClassesSay() {
		// Item, where it is put (along its flight, 0 = where released), enemies along its flight, wait,
		// then each enemy: D dying, A alive, S stunned, K knocked back, C caught
		var cases = new (string item, float shift, float[] foes, float wait, string expect)[] {
			("Fireball", 0, new[] { 1.5f, 3 }, 0.6f, "DA"),   // burns the first, then is gone
			("Shuriken", 0, new[] { 1.5f, 3 }, 0.8f, "DA"),
			("Lightning", 0, new[] { 1.5f, 3 }, 0.5f, "DD"),  // passes through
			("Lollipop", 0, new[] { 1.5f, 3 }, 0.8f, "SA"),   // stuns the first
			("Hammer", 0, new[] { 1.5f, 3 }, 0.8f, "KA"),     // knocks the first
			("ExplosiveNote", 0, new[] { 0.6f }, 0.2f, "D"),
			("Bouncing", 5.75f, new[] { 3.5f }, 2.5f, "D"),   // off the side wall, back onto the enemy
			("Bomb", 0, new[] { 1.5f, -1.5f, 4 }, 2.2f, "DDA"), // after 2 s, what is within 2
			("Water", 0, new[] { 2f }, 0.4f, "C"),            // carries it along, then drowns it
		};
		Play.level();
		Player p = Play.one<Player>();
		Play.run(40);
		float y = p.transform.position.y;
		foreach (var c in cases) {
			p.transform.position = new Vector3(0, y, 0);
			Projectile item = pop(c.item);
			Play.run(1);
			float dir = item.transform.position.x < -0.01f ? -1 : 1;
			p.transform.position = new Vector3(-dir * 3.5f, y, 0);
			if (c.shift > 0) item.transform.position = new Vector3(dir * c.shift, y - 0.1f, 0);
			Enemy[] foes = c.foes.Select(x => {
				GameObject go = Object.Instantiate(Play.one<LevelCreator>().enemyPrefabs[0]);
				go.transform.position = new Vector3(dir * x, y + 0.04f, 0);
				return go.GetComponent<Enemy>();
			}).ToArray();
			Play.seconds(c.wait);
			string got = new string(foes.Select(e => !e || e.isDying() ? 'D' : e.isCaught() ? 'C' : e.isStunned() ? 'S' : (bool)field(e, "knockedBack") ? 'K' : 'A').ToArray());
			Assert.Equal(c.item + " " + c.expect, c.item + " " + got);
			if (c.item == "Water") {
				Assert.True(Mathf.Abs(foes[0].transform.position.x - 2) > 1);
				// One met halfway down the trail is counted before the head's catch: kills 1 and 2
				Enemy mid = Object.Instantiate(Play.one<LevelCreator>().enemyPrefabs[0]).GetComponent<Enemy>();
				mid.transform.position = Play.all<Water>()[6].transform.position;
				Play.seconds(2);
				Assert.True(foes[0].isDying());
				FieldInfo combo = typeof(Enemy).GetField("enemiesKilledCombo", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.Equal((2, 1), ((int)combo.GetValue(foes[0]), (int)combo.GetValue(mid)));
				Object.Destroy(mid.gameObject);
			}
			foreach (Enemy e in foes) Object.Destroy(e.gameObject);
			if (item) Object.Destroy(item.gameObject);
			Play.run(1);
		}
	}

	[Fact]
	public void sixLettersExtendALifeAndPauseEightSeconds() {
		Play.level();
		Player p = Play.one<Player>();
		Play.run(40);
		int icons() => Engine.sceneObjects().Count(g => g.name.StartsWith("LifeIcon"));
		Assert.Equal(3, icons());
		foreach (string letter in new[] { "E1", "X", "T", "E2", "N", "D" }) {
			Assert.Equal(1f, Time.timeScale);
			pop("Letter" + letter);
			Assert.True(p.extend.transform.Find(letter).gameObject.active);
		}
		// EXTEND: a life more, and everything stops for 8 s of real time, then runs on
		Assert.Equal(4, icons());
		Assert.Equal(4, field(p, "lives"));
		Assert.Equal(0f, Time.timeScale);
		Transform bubble = Play.one<Bubble>().transform;
		Vector3 at = bubble.position;
		Play.seconds(7.9f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(at, bubble.position);
		Play.seconds(0.2f);
		Assert.Equal(1f, Time.timeScale);
		Play.run(5);
		Assert.NotEqual(at, bubble.position);

		// A pause whose countdown lands exactly on 0 ends too
		double now = (double)typeof(Time).GetField("exactRealtime", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Globals.instance.pauseGame((float)(now + Play.FRAME) - Time.realtimeSinceStartup);
		Play.run(1);
		Assert.Equal(1f, Time.timeScale);

		// R during a pause restarts a level that runs
		Globals.instance.pauseGame(8);
		Input.pressKey("r");
		Play.run(2);
		p = Play.one<Player>();
		float x = p.transform.position.x;
		Input.setAxis("P1_horiz", 1);
		Play.run(20);
		Assert.True(p.transform.position.x > x + 0.5f);
	}
}
