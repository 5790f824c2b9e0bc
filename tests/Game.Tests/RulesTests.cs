using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of single classes, on objects built directly (no whole scenes).
/// </summary>
public class RulesTests {
	const float FRAME = 1 / 60f;

	[Fact]
	public void slotValuesAndWindDirection() {
		int w = LevelCreator.LEVEL_WIDTH, h = LevelCreator.LEVEL_HEIGHT;
		int[,] m = LevelCreator.levelMatrix = new int[w, h];
		m[16, 3] = 1;

		// Outside the grid: the side columns and below the ground are solid, above the top is free
		Assert.Equal(1, LevelCreator.getSlotValue(-1, 3));
		Assert.Equal(1, LevelCreator.getSlotValue(w, 3));
		Assert.Equal(1, LevelCreator.getSlotValue(5, -1));
		Assert.Equal(0, LevelCreator.getSlotValue(5, h));
		// (0.25, 1.25) is slot (15, 3), (0.75, 1.25) is slot (16, 3)
		Vector3 pos = new Vector3(0.25f, 1.25f, 0);
		Assert.Equal(0, LevelCreator.getSlotValue(pos));
		Assert.Equal(1, LevelCreator.getSlotValue(new Vector3(0.75f, 1.25f, 0)));

		// A block on the right: blown left, and up as the slot above is free
		Assert.Equal(new Vector3(-1, 1, 0), LevelCreator.getWindDirection(Vector3.zero, pos));
		// Walled in on both sides and above, free below: no sideways wind, the old vertical kept
		m[14, 3] = 1;
		m[15, 4] = 1;
		Assert.Equal(new Vector3(0, -1, 0), LevelCreator.getWindDirection(new Vector3(1, -1, 0), pos));
		// Closed in: still
		m[15, 2] = 1;
		Assert.Equal(Vector3.zero, LevelCreator.getWindDirection(new Vector3(1, 1, 0), pos));
		// Both sides free: left or right at random
		LevelCreator.levelMatrix = new int[w, h];
		UnityEngine.Random.InitState(1);
		for (int i = 0; i < 10; i++) {
			Assert.Equal(1f, Mathf.Abs(LevelCreator.getWindDirection(Vector3.zero, pos).x));
		}
	}

	[Fact]
	public void inputDiscreteAndSinglePlayerAxes() {
		Engine.reset();
		StartGame.nPlayers = 2;
		try {
			// Forget what an earlier test left in the slot
			Player.getInputDiscrete(0, AxisType.ACTION);

			// A held axis counts once, until released and pressed again
			Input.setAxis("P1_fire", 1);
			Assert.True(Player.getInputDiscrete(0, AxisType.ACTION));
			Assert.False(Player.getInputDiscrete(0, AxisType.ACTION));
			Input.setAxis("P1_fire", 0);
			Assert.False(Player.getInputDiscrete(0, AxisType.ACTION));
			Input.setAxis("P1_fire", 1);
			Assert.True(Player.getInputDiscrete(0, AxisType.ACTION));
			Input.setAxis("P1_fire", 0);

			// With two players, P3's axes are player 3's only
			Input.setAxis("P3_horiz", -1);
			Assert.False(Player.getInput(0, AxisType.LEFT));
			Assert.True(Player.getInput(2, AxisType.LEFT));

			// Alone, player 1 also takes P2's and P3's axes, but not P4's
			StartGame.nPlayers = 1;
			Assert.True(Player.getInput(0, AxisType.LEFT));
			Assert.False(Player.getInput(0, AxisType.RIGHT));
			Input.setAxis("P2_vert", 1);
			Assert.True(Player.getInput(0, AxisType.UP));
			Assert.False(Player.getInput(0, AxisType.DOWN));
			Input.setAxis("P4_fire", 1);
			Assert.False(Player.getInput(0, AxisType.ACTION));
		} finally {
			StartGame.nPlayers = 1;
			Engine.reset();
		}
	}

	[Fact]
	public void localTopFiveWhenServerUnreachable() {
		Engine.reset();
		// Nothing listens on the discard port, so both requests fail
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		int[] scores = { 500, 400, 300, 200, 100 };
		for (int i = 1; i <= 5; i++) {
			PlayerPrefs.SetString("name" + i, "p" + i);
			PlayerPrefs.SetInt("score" + i, scores[i - 1]);
			PlayerPrefs.SetInt("bubbles" + i, i);
			PlayerPrefs.SetInt("floor" + i, i);
		}
		GameObject go = new GameObject("HighScoreController");
		HighScoreController hs = go.AddComponent<HighScoreController>();
		hs.guitexture = go.AddComponent<GUITexture>();
		Assert.False(go.active);   // it hides itself in Awake
		go.active = true;

		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			hs.postAndShowHighScores("new", 250, 7, 3, 2);
			Stopwatch watch = Stopwatch.StartNew();
			while (!output.ToString().Contains("error getting") && watch.Elapsed.TotalSeconds < 20) {
				Engine.step(FRAME);
				Thread.Sleep(5);
			}
		} finally {
			Console.SetOut(console);
		}

		Assert.Contains("There was an error posting the high score", output.ToString());
		Assert.Contains("There was an error getting the high score", output.ToString());
		// Inserted in order, the lower ones shifted down and the last one dropped
		Assert.Equal(new[] { "p1", "p2", "p3", "new", "p4" }, Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetString("name" + i)));
		Assert.Equal(new[] { 500, 400, 300, 250, 200 }, Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetInt("score" + i)));
		Assert.Equal(new[] { 1, 2, 3, 7, 4 }, Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetInt("bubbles" + i)));
		Assert.Equal(new[] { 1, 2, 3, 2, 4 }, Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetInt("floor" + i)));
		Assert.Equal(3, PlayerPrefs.GetInt("killed_enemies4"));
		Assert.False(PlayerPrefs.HasKey("name6"));
	}

	[Fact]
	public void titleScreenJoinsPlayersInOrderAndSwitchesMode() {
		Engine.reset();
		string loaded = null;
		Application.addScene("Intro", () => { });
		Engine.sceneLoaded = name => loaded = name;
		try {
			StartGame.gameMode = StartGame.GameMode.ARCADE;
			StartGame.nPlayers = 3;   // left by an earlier game: the title starts again with one
			StartGame start = new GameObject("StartGame").AddComponent<StartGame>();
			start.dummyPlayerPrefab = Scenes.dummyStartPlayer();
			Engine.step(FRAME);
			Assert.Equal(1, StartGame.nPlayers);
			Assert.Single(Play.all<DummyStartPlayer>());

			// Player 3 cannot join before player 2; then it joins with a new press
			Input.setAxis("P3_fire", 1);
			Engine.step(FRAME);
			Assert.Equal(1, StartGame.nPlayers);
			Input.setAxis("P2_fire", 1);
			Engine.step(FRAME);
			Assert.Equal(2, StartGame.nPlayers);
			Input.setAxis("P3_fire", 0);
			Engine.step(FRAME);
			Input.setAxis("P3_fire", 1);
			Engine.step(FRAME);
			Assert.Equal(3, StartGame.nPlayers);
			var shown = Play.all<DummyStartPlayer>();
			Assert.Equal(3, shown.Count);
			Assert.Equal(StartGame.playerColors[2], shown[2].playerGo.renderer.materials[1].color);

			// UP and DOWN switch the mode, once per press
			Input.setAxis("P1_vert", 1);
			Engine.step(FRAME);
			Assert.Equal(StartGame.GameMode.EASY, StartGame.gameMode);
			Engine.step(FRAME);
			Assert.Equal(StartGame.GameMode.EASY, StartGame.gameMode);
			Input.setAxis("P1_vert", -1);
			Engine.step(FRAME);
			Assert.Equal(StartGame.GameMode.ARCADE, StartGame.gameMode);
			Assert.Contains(Engine.guiLines, line => line.Contains("MODE: ARCADE"));
			Assert.Contains(Engine.guiLines, line => line.Contains("PLAYERS: 3"));
			Assert.Contains(Engine.guiLines, line => line.Contains("Player 4: press ACTION to join"));

			// Any joined player's PAUSE starts the intro
			Input.setAxis("P2_pause", 1);
			Engine.step(FRAME);
			Engine.step(FRAME);
			Assert.Equal("Intro", loaded);
		} finally {
			Engine.sceneLoaded = null;
			StartGame.nPlayers = 1;
			Engine.reset();
		}
	}
}
