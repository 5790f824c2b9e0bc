// Stand-in for the Unity engine: input axes and key presses, set by the host.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { None, Return }

	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> pressed = new HashSet<string>();  // for the next frame
		static HashSet<string> down = new HashSet<string>();     // during this frame

		// Host: hold an axis at this value until changed.
		public static void setAxis(string name, float value) => axes[name] = value;
		// Host: the key ("r", "m", "return") is down during the next frame only.
		public static void pressKey(string name) => pressed.Add(name.ToLowerInvariant());

		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());

		internal static void beginFrame() {
			down = pressed;
			pressed = new HashSet<string>();
		}

		internal static void clear() {
			axes.Clear();
			pressed.Clear();
			down.Clear();
		}
	}
}
