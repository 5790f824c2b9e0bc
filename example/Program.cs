using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The example host: `dotnet run --project example [-- SCENE]` loads SCENE (default TitleScreen),
/// then runs the commands read from standard input, one a line, until `quit`, the end of input
/// or Application.Quit().
/// </summary>
public static class Program {
	const float FRAME = 1f / 60f;

	public static void Main(string[] args) {
		Scenes.register();
		Engine.sceneLoaded += name => Console.WriteLine("scene loaded: " + name);
		// The load takes effect in the first frame run, so a `seed` given before it shapes the level
		Application.LoadLevel(args.Length > 0 ? args[0] : "TitleScreen");
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			if (!command(line, Console.Out)) break;
		}
	}

	/// <summary>
	/// Runs one command line ('#' lines and blank ones are skipped); false once `quit` was given
	/// or the game asked to quit.
	/// </summary>
	public static bool command(string line, TextWriter output) {
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "quit":
			return false;
		case "seed":
			UnityEngine.Random.InitState(int.Parse(arg));
			break;
		case "axis":
			Input.setAxis(arg, float.Parse(words[2], CultureInfo.InvariantCulture));
			break;
		case "key":
			Input.pressKey(arg);
			break;
		case "run":
			for (int i = int.Parse(arg); i > 0 && !Application.quitRequested; i--) Engine.step(FRAME);
			break;
		case "gui":
			foreach (string guiLine in Engine.guiLines) output.WriteLine(guiLine);
			break;
		case "objects":
			foreach (GameObject go in Engine.sceneObjects()) {
				if (!go.name.Contains(arg) && !go.tag.Contains(arg)) continue;
				Vector3 p = go.transform.position;
				TextMesh t = go.GetComponent<TextMesh>();
				AudioSource a = go.GetComponent<AudioSource>();
				Renderer r = go.GetComponent<Renderer>();
				output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] ({2:F2}, {3:F2}, {4:F2}){5}{6}{7}",
					go.name, go.tag, p.x, p.y, p.z, t ? " \"" + oneLine(t.text) + "\"" : "",
					a ? string.Format(CultureInfo.InvariantCulture, " audio: {0}, volume {1:F2}, pitch {2:F2}{3}", a.isPlaying ? "playing" : "not playing", a.volume, a.pitch, a.mute ? ", muted" : "") : "",
					r ? " colours: " + string.Join(" ", Array.ConvertAll(r.materials, m => m ? m.color.ToString() : "none")) : ""));
			}
			break;
		case "texts":
			foreach (GameObject go in Engine.sceneObjects()) {
				TextMesh t = go.GetComponent<TextMesh>();
				if (t) output.WriteLine(go.name + ": " + oneLine(t.text));
			}
			break;
		default:
			output.WriteLine("unknown command: " + line.Trim());
			break;
		}
		return !Application.quitRequested;
	}

	static string oneLine(string s) => s.Replace("\n", " | ");
}
