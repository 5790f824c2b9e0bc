// Stand-in for the Unity engine: immediate-mode GUI calls, recorded as text lines for the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Screen {
		public static int width => 1024;
		public static int height => 768;
	}

	public class GUIStyle { }

	public sealed class GUILayoutOption {
		internal readonly float width;
		internal GUILayoutOption(float width) { this.width = width; }
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	// Collects one frame's labels: GUI.Labels on screen joined by y, GUILayout rows one line each.
	internal static class Gui {
		internal static readonly List<(float y, float x, int order, string text)> placed = new List<(float, float, int, string)>();
		internal static readonly List<string> layoutLines = new List<string>();
		internal static readonly Stack<Vector2> groups = new Stack<Vector2>();
		internal static List<string> row; // the open GUILayout horizontal row
		internal static Vector2 offset => groups.Count == 0 ? Vector2.zero : groups.Peek();

		internal static void beginFrame() {
			placed.Clear();
			layoutLines.Clear();
			groups.Clear();
			row = null;
		}

		// GUI.Label lines in y order (each in x order), then the GUILayout lines in call order.
		internal static List<string> endFrame() {
			var lines = placed.GroupBy(p => p.y).OrderBy(g => g.Key)
				.Select(g => string.Join(" ", g.OrderBy(p => p.x).ThenBy(p => p.order).Select(p => p.text))).ToList();
			lines.AddRange(layoutLines);
			return lines;
		}

		internal static string clean(string text) => (text ?? "").Replace("\r", "").Replace('\n', ' ');
	}

	public static class GUI {
		public static void Label(Rect position, string text, GUIStyle style) {
			Vector2 o = Gui.offset;
			float x = position.x + o.x, y = position.y + o.y;
			bool onScreen = x < Screen.width && x + position.width > 0 && y < Screen.height && y + position.height > 0;
			if (onScreen && !string.IsNullOrEmpty(text)) Gui.placed.Add((y, x, Gui.placed.Count, Gui.clean(text)));
		}

		public static void BeginGroup(Rect position) {
			Vector2 o = Gui.offset;
			Gui.groups.Push(new Vector2(o.x + position.x, o.y + position.y));
		}
		public static void EndGroup() { if (Gui.groups.Count > 0) Gui.groups.Pop(); }
	}

	// Layout is not computed: only which labels share a row.
	public static class GUILayout {
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() => Gui.row = new List<string>();
		public static void EndHorizontal() {
			if (Gui.row != null && Gui.row.Count > 0) Gui.layoutLines.Add(string.Join(" ", Gui.row));
			Gui.row = null;
		}
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption(width);

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
			if (string.IsNullOrEmpty(text)) return;
			if (Gui.row != null) Gui.row.Add(Gui.clean(text));
			else Gui.layoutLines.Add(Gui.clean(text));
		}
	}
}
