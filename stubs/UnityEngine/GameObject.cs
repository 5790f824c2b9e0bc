// Stand-in for the Unity engine: GameObject (components, activation, lookup by name or path).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeSelf = true;
		internal bool isPrefabRoot;
		internal bool inPrefab; // part of a prefab: kept up to date when parents change
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			tr = new Transform();
			attach(tr);
			Engine.register(this);
		}

		// For the cloner, which attaches the transform and registers the object itself.
		GameObject() { }
		internal static GameObject bare(string name) => new GameObject { name = name };

		internal void attach(Component c) {
			c.go = this;
			components.Add(c);
			if (c is Transform t) tr = t;
		}

		public Transform transform => tr;
		public GameObject gameObject => this;

		// In the scene and active (the old engine's per-object flag): gets messages.
		internal bool activeInScene => activeSelf && !destroyed && !inPrefab;

		// This object's own flag, as in the old engine (children are not affected).
		public bool active {
			get => activeSelf;
			set {
				activeSelf = value;
				if (value) Engine.awake(this);
			}
		}

		public void SetActiveRecursively(bool state) {
			var all = new List<Transform>(tr.hierarchy());
			foreach (var t in all) t.go.activeSelf = state;
			if (state) foreach (var t in all) Engine.awake(t.go);
		}

		public T AddComponent<T>() where T : Component {
			var c = (T)Activator.CreateInstance(typeof(T), true);
			attach(c);
			Engine.componentAdded(c);
			return c;
		}

		// The first component assignable to T, or null.
		public T GetComponent<T>() {
			foreach (var c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		// The first active scene object with this name, or the object at path "Root/Child/...".
		public static GameObject Find(string name) {
			string[] parts = name.Trim('/').Split('/');
			foreach (var go in Engine.objects) {
				if (go.name != parts[0] || !go.activeInScene) continue;
				if (parts.Length == 1) return go;
				Transform t = go.tr.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.go.activeSelf) return t.go;
			}
			return null;
		}
	}
}
