// Stand-in for the Unity engine: trigger colliders (boxes and spheres) and their messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// A unit box scaled by the object's lossy scale, centred on its position (rotation ignored).
	public class Collider : Component {
		static int nextId;
		internal int id = ++nextId;
		internal Vector3 min, max; // bounds, computed each frame
		internal bool listens;     // its object has a behaviour with an OnTrigger message
		internal int stamp;        // marks it as already seen in one grid lookup

		internal override void onCloned() {
			base.onCloned();
			id = ++nextId;
		}

		internal virtual void computeBounds() {
			Vector3 c = transform.position, s = transform.lossyScale;
			Vector3 h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			min = c - h;
			max = c + h;
		}

		// The point of the bounds nearest to p (p itself when inside).
		public Vector3 ClosestPointOnBounds(Vector3 p) {
			computeBounds();
			return clamp(p);
		}

		internal Vector3 clamp(Vector3 p) => new Vector3(
			Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

		internal virtual bool overlaps(Collider o) {
			if (o is SphereCollider s) return s.overlaps(this);
			return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal Vector3 centre;
		internal float worldRadius;

		internal override void computeBounds() {
			Vector3 s = transform.lossyScale;
			centre = transform.position;
			worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 h = Vector3.one * worldRadius;
			min = centre - h;
			max = centre + h;
		}

		internal override bool overlaps(Collider o) {
			if (o is SphereCollider s) {
				float r = worldRadius + s.worldRadius;
				return (centre - s.centre).sqrMagnitude < r * r;
			}
			return (o.clamp(centre) - centre).sqrMagnitude < worldRadius * worldRadius;
		}
	}

	internal static class Physics {
		const float CELL = 1f; // grid cell size for finding candidate pairs
		// Overlapping pairs of the last frame, keyed by their collider ids.
		static Dictionary<long, (Collider a, Collider b)> touching = new Dictionary<long, (Collider, Collider)>();
		static readonly Dictionary<long, List<Collider>> grid = new Dictionary<long, List<Collider>>();
		static int stamp;

		static bool listens(GameObject go) {
			foreach (var c in go.components)
				if (c is MonoBehaviour b && Messages.of(b).listens) return true;
			return false;
		}

		static int cell(float v) => (int)Math.Floor(v / CELL);
		static long key(int ix, int iy) => ((long)ix << 32) | (uint)iy;

		// Tests every pair of active colliders on unrelated objects, one of which listens, and
		// sends Enter for a new overlap, Stay while it lasts and Exit when it ends. Pairs whose
		// object was deactivated or destroyed are dropped silently.
		internal static void step() {
			var colliders = new List<Collider>();
			foreach (var go in Engine.objects) {
				if (!go.activeInScene) continue;
				bool? goListens = null;
				foreach (var c in go.components)
					if (c is Collider col && !col.destroyed) {
						col.computeBounds();
						col.listens = goListens ??= listens(go);
						colliders.Add(col);
					}
			}
			// The listening colliders go into a grid; every collider then looks up the cells it covers.
			if (grid.Count > 4096) grid.Clear();
			foreach (var list in grid.Values) list.Clear();
			float loX = float.MaxValue, loY = float.MaxValue, hiX = float.MinValue, hiY = float.MinValue;
			foreach (var c in colliders) {
				if (!c.listens) continue;
				loX = Math.Min(loX, c.min.x); loY = Math.Min(loY, c.min.y);
				hiX = Math.Max(hiX, c.max.x); hiY = Math.Max(hiY, c.max.y);
				for (int ix = cell(c.min.x); ix <= cell(c.max.x); ix++)
					for (int iy = cell(c.min.y); iy <= cell(c.max.y); iy++) {
						if (!grid.TryGetValue(key(ix, iy), out var list)) grid[key(ix, iy)] = list = new List<Collider>();
						list.Add(c);
					}
			}
			var now = new Dictionary<long, (Collider a, Collider b)>();
			foreach (var a in colliders) {
				if (a.max.x < loX || a.min.x > hiX || a.max.y < loY || a.min.y > hiY) continue; // far from every listener
				stamp++;
				for (int ix = cell(a.min.x); ix <= cell(a.max.x); ix++)
					for (int iy = cell(a.min.y); iy <= cell(a.max.y); iy++) {
						if (!grid.TryGetValue(key(ix, iy), out var list)) continue;
						foreach (var b in list) {
							if (b.stamp == stamp) continue;
							b.stamp = stamp;
							// A pair of two listeners is taken from the one with the lower id.
							if (b.go == a.go || (a.listens && a.id > b.id) || !a.overlaps(b) || within(a.go, b.go) || within(b.go, a.go)) continue;
							var (x, y) = a.id < b.id ? (a, b) : (b, a);
							now[((long)x.id << 32) | (uint)y.id] = (x, y);
						}
					}
			}
			var previous = touching;
			touching = now;
			var pairs = new List<(long key, Collider a, Collider b)>();
			foreach (var kv in now) pairs.Add((kv.Key, kv.Value.a, kv.Value.b));
			pairs.Sort((p, q) => p.key.CompareTo(q.key));
			foreach (var (k, a, b) in pairs) {
				bool stay = previous.ContainsKey(k);
				send(a.go, stay, b);
				send(b.go, stay, a);
			}
			foreach (var kv in previous) {
				if (now.ContainsKey(kv.Key)) continue;
				var (a, b) = kv.Value;
				if (gone(a) || gone(b)) continue;
				sendExit(a.go, b);
				sendExit(b.go, a);
			}
		}

		static void send(GameObject go, bool stay, Collider other) {
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && go.activeInScene) {
					var h = Messages.of(b);
					Messages.call(stay ? h.stay : h.enter, b, other);
				}
		}

		static void sendExit(GameObject go, Collider other) {
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && go.activeInScene) Messages.call(Messages.of(b).exit, b, other);
		}

		// A child's collider is part of its parent's, so the two never trigger each other.
		static bool within(GameObject child, GameObject parent) {
			for (Transform t = child.transform.parent; t != null; t = t.parent)
				if (t == parent.transform) return true;
			return false;
		}

		static bool gone(Collider c) => c.destroyed || !c.go.activeInScene;

		internal static void clear() => touching.Clear();
	}
}
