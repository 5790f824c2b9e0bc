/*
 * Each test drives the game through Play from a fresh engine and checks it through scene indices,
 * GUI lines and scene objects. The title screen's joins and mode choice carry into the intro,
 * whose timer or ACTION loads the level. The level checks compare the built blocks, walls, labels,
 * floors and HUD against the level matrix and the chunk file. The pause menu is walked page by
 * page with taps, and the R and M keys are checked across a reload.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = StartGame.GameMode;

/// <summary>
/// Getting into the game: title, intro, the level as built, the pause menu, R and M.
/// </summary>
public class StartJobsTests {
	/// <summary>
	/// As the asserts show, TitleScreen is index 0, Intro is 1 and Level is 2.
	/// </summary>
	static int level => Application.loadedLevel;
	/// <summary>
	/// Looked up by name on each use, so after a reload it finds the new scene's Music object.
	/// </summary>
	static AudioSource music => GameObject.Find("Music").GetComponent<AudioSource>();

	[Fact]
	public void titleClosesControlsJoinsPicksModeAndStartsIntro() {
		Play.start("TitleScreen");
		Assert.True(Play.shows("CONTROLS:") && Play.shows("PLAYERS: 1"));
		// Return closes the controls page; the two frames let the GUI redraw without it.
		Input.pressKey("return");
		Play.run(2);
		Assert.False(Play.shows("CONTROLS:"));
		Assert.True(Play.shows("Press PAUSE to start"));
		Play.tap("P2_fire");
		Assert.True(Play.shows("PLAYERS: 2"));
		Assert.Equal(2, Play.all<DummyStartPlayer>().Count);
		// With only two modes, DOWN from ARCADE lands on EASY, and it comes from player 2 once
		// joined.
		Play.tap("P2_vert", -1);
		Assert.True(Play.shows("MODE: EASY"));
		Play.tap("P1_pause");
		Assert.Equal(1, level);
		Assert.Equal(2, StartGame.nPlayers);
		Assert.Equal(Mode.EASY, StartGame.gameMode);
		// The intro builds one IntroPlayer per joined player.
		Assert.Equal(2, Play.all<IntroPlayer>().Count);
	}

	[Fact]
	public void introCirclesColouredPlayersBurstsBubblesThenLoadsLevel() {
		Play.start("Intro", 2);
		var ps = Play.all<IntroPlayer>();
		Vector3[] centre = { new Vector3(-1.5f, 0, -2), new Vector3(1.5f, 0, -2) };
		// Each circles its own place, radius 0.5
		Vector3 was = ps[0].transform.position;
		Assert.Equal(4, Play.all<IntroBubble>().Count);
		Play.seconds(1.1f);
		Assert.NotEqual(was, ps[0].transform.position);
		for (int i = 0; i < 2; i++) {
			Assert.Equal(StartGame.playerColors[i], ps[i].playerGo.renderer.materials[1].color);
			// A squared distance of 0.25 is a radius of 0.5, compared to three decimals.
			Assert.Equal(0.25f, (ps[i].transform.position - centre[i]).sqrMagnitude, 3);
		}
		// A burst of four each second, flying out
		var bubbles = Play.all<IntroBubble>();
		Assert.Equal(8, bubbles.Count);
		// A squared distance above 4 puts the first bubble more than 2 units from the origin.
		Assert.True(bubbles[0].transform.position.sqrMagnitude > 4);
		// Left alone it waits 8.5 s; ACTION loads the level at once
		Play.seconds(7.3f);
		Assert.Equal(1, level);
		// Frames are rounded per call: 1 + 66 + 438 + 9 = 514 frames, about 8.57 s, so the level
		// loads only in this last step past 8.5 s.
		Play.seconds(0.15f);
		Assert.Equal(2, level);
		Play.start("Intro", 2);
		Play.tap("P1_fire");
		Assert.Equal(2, level);
	}

	[Fact]
	public void levelBuildsTowerEnemiesBossAndHudForTwoPlayers() {
		Play.start("Level", 2);
		int w = LevelCreator.LEVEL_WIDTH, h = LevelCreator.LEVEL_HEIGHT;
		// Only lines exactly w characters long count as chunk rows.
		var rows = File.ReadAllLines(System.AppContext.BaseDirectory + "Resources/Chunks.txt").Where(l => l.Length == w).ToHashSet();
		int[,] m = LevelCreator.levelMatrix;
		for (int j = 0; j < h; j++) {
			string row = string.Concat(Enumerable.Range(0, w).Select(i => m[i, j]));
			// Every row is a chunk's row; the ground's bottom row is full
			Assert.Contains(row, rows);
			Assert.True(j > 0 || !row.Contains('0'));
		}
		// One block per set slot, placed at its slot
		var blocks = Play.all<Block>();
		Assert.Equal(m.Cast<int>().Sum(), blocks.Count);
		foreach (Block b in blocks) {
			Vector3 p = b.transform.position;
			// Slot column is round(2x) + w/2 and row is round(2y), so half a world unit is one
			// slot.
			Assert.Equal($"{Mathf.RoundToInt(p.x * 2) + w / 2} {Mathf.RoundToInt(p.y * 2)}", b.ToString());
		}
		var walls = Engine.sceneObjects().Where(o => o.tag == "side_wall").ToList();
		Assert.Equal(h + 20, walls.Count);
		// Half the walls, h/2 + 10, lie left of -w/4, on the left side.
		Assert.Equal(h / 2 + 10, walls.Count(o => o.transform.position.x < -w / 4));
		var labels = Play.all<TextMesh>().Select(t => t.text).Where(t => t.StartsWith("lvl ")).ToList();
		Assert.Equal(Enumerable.Range(0, 20).Select(i => "lvl " + i), labels);

		var floors = Globals.levelCreator.agentsToSpawn;
		Assert.Null(floors[0]);
		for (int f = 1; f < 20; f++) {
			Assert.Equal(f == 19 ? 3 : 2, floors[f].Count);
			// Floor 1 wakes as the players stand on the ground
			Assert.True(floors[f].All(e => e.gameObject.active == (f == 1)));
			// Floor f's enemies start above y = 12.5 f, so floor 2's are above 25.
			Assert.True(floors[f].All(e => e.transform.position.y > f * 12.5f));
		}
		Assert.IsType<FinalBoss>(floors[19][2]);
		Assert.True(Play.all<Bonus>().Count > 0);

		var players = Play.all<Player>();
		Assert.Equal(2, players.Count);
		for (int i = 0; i < 2; i++) {
			Transform hud = players[i].scorer.transform.parent;
			Assert.Equal("Player " + (i + 1) + "\n0", hud.Find("Scorer").GetComponent<TextMesh>().text);
			Assert.Equal(3, Engine.sceneObjects().Count(o => o.transform.parent == hud.Find("LifeCounter")));
			Assert.False(hud.Find("PowerBar").gameObject.active);
			Assert.False(hud.Find("Extend/E1").gameObject.active);
			// The HUD is a child of the main camera, so it moves with it.
			Assert.Equal(Globals.mainCameraTr, hud.parent);
		}
	}

	[Fact]
	public void pauseMenuTogglesPagesMovesCursorAndActs() {
		// Play.start leaves the pause overlay open, unlike Play.level.
		Play.start("Level");
		Play.run(10);
		Assert.True(Globals.paused && Play.shows("WELCOME:"));
		Play.tap("P1_pause");
		Play.run(10);
		Assert.False(Globals.paused || Play.shows("WELCOME:"));
		Play.tap("P1_pause");
		Play.run(10);
		Assert.True(Globals.paused && Play.shows("WELCOME:"));
		Play.tap("P1_horiz", -1);
		Assert.True(Play.shows("CREDITS:"));
		Play.tap("P1_horiz");
		Play.tap("P1_horiz");
		Play.tap("P1_fire");
		Assert.True(Play.shows("CONTROLS:") && Play.shows("Player 2"));
		// OPTIONS: the cursor stays on its two rows; ACTION cycles the volume 10 -> 0
		Play.tap("P1_horiz");
		// Two DOWN presses still leave the cursor on one of the two rows, where ACTION cycles the
		// music volume.
		Play.tap("P1_vert", -1);
		Play.tap("P1_vert", -1);
		Play.tap("P1_fire");
		Assert.Equal(0, SoundPlayer.musicVolume);
		Assert.Equal(0, music.volume);
		Play.tap("P1_vert");
		Play.tap("P1_vert");
		Play.tap("P1_fire");
		Assert.Equal(0, SoundPlayer.soundVolume);
		Assert.True(Play.shows("Sound volume: 0") && Play.shows("Music volume: 0"));
		// GAME: restart, then the last row quits and the middle one goes to the title
		Play.tap("P1_horiz");
		LevelCreator before = Globals.levelCreator;
		Play.tap("P1_fire");
		// Restart builds a new LevelCreator and closes the pause overlay.
		Assert.True(level == 2 && Globals.levelCreator != before && !Globals.paused);
		Play.tap("P1_pause");
		// Three steps left bring the menu back to its GAME page, as the following asserts show.
		for (int i = 0; i < 3; i++) Play.tap("P1_horiz", -1);
		Play.tap("P1_vert", -1);
		Play.tap("P1_vert", -1);
		Play.tap("P1_fire");
		Assert.True(Application.quitRequested);
		Play.tap("P1_vert");
		Play.tap("P1_fire");
		Assert.Equal(0, level);
	}

	[Fact]
	public void rRestartsLevelAndMMutesMusicAcrossLoads() {
		Play.level();
		Player p = Play.one<Player>();
		Vector3 start = p.transform.position;
		Input.setAxis("P1_horiz", 1);
		Play.seconds(1);
		Input.setAxis("P1_horiz", 0);
		Assert.NotEqual(start.x, p.transform.position.x);
		// The 50 points must not survive the restart below.
		p.scorer.addScore(50);
		Input.pressKey("m");
		Play.run(1);
		Assert.True(MuteMusic.mute && music.mute);
		Input.pressKey("r");
		Play.run(2);
		Player fresh = Play.one<Player>();
		Assert.True(p == null && fresh.transform.position.x == start.x);
		Assert.Equal(0, fresh.scorer.getTotalScore());
		// The mute outlives the reload, read again by the new scene's Music source.
		Assert.True(music.mute);
		Input.pressKey("m");
		Play.run(1);
		Assert.False(MuteMusic.mute || music.mute);
	}
}
