using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the game as the example host does: its scenes, typed-command input and 1/60 s frames.
/// </summary>
static class Play {
	public const float FRAME = 1 / 60f;

	/// <summary>
	/// Starts SCENE from a fresh engine, with the title screen's choices and the game's statics as
	/// a new process has them.
	/// </summary>
	public static void start(string scene, int players = 1, StartGame.GameMode mode = StartGame.GameMode.ARCADE, int seed = 1) {
		Engine.reset();
		Engine.sceneLoaded = null;
		Scenes.register();
		StartGame.nPlayers = players;
		StartGame.gameMode = mode;
		Globals.paused = true;
		Globals.firstTime = true;
		Player.currentlyAlivePlayers = 0;
		MuteMusic.mute = false;
		SoundPlayer.musicVolume = SoundPlayer.soundVolume = 10;
		UnityEngine.Random.InitState(seed);
		Application.LoadLevel(scene);
		run(1);
	}

	/// <summary>The Level with its pause overlay closed, as after the first PAUSE.</summary>
	public static void level(int players = 1, StartGame.GameMode mode = StartGame.GameMode.ARCADE, int seed = 1) {
		start("Level", players, mode, seed);
		tap("P1_pause");
	}

	public static void run(int frames) {
		for (int i = 0; i < frames; i++) Engine.step(FRAME);
	}

	public static void seconds(float s) => run(Mathf.RoundToInt(s / FRAME));

	/// <summary>Holds an axis for one frame, then lets it go for one.</summary>
	public static void tap(string axis, float value = 1) {
		Input.setAxis(axis, value);
		run(1);
		Input.setAxis(axis, 0);
		run(1);
	}

	public static List<T> all<T>() where T : Component =>
		Engine.sceneObjects().Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();

	public static T one<T>() where T : Component => all<T>().First();

	public static bool shows(string text) => Engine.guiLines.Any(line => line.Contains(text));
}
