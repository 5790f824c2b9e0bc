// Stand-in for the Unity engine: the host API (frame step, prefabs, scenes), Time and Application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>(); // creation order, prefabs too
		static readonly List<Object> marked = new List<Object>();
		static bool building; // a scene builder is running: AddComponent does not awake

		// Label lines recorded during the last frame's OnGUI.
		public static List<string> guiLines = new List<string>();
		// Invoked with the scene name after a scene is built and awoken.
		public static Action<string> sceneLoaded;

		// One frame: pending scene load -> Time -> Start -> Update -> coroutines -> animations
		// -> triggers -> OnGUI -> destroy what Destroy marked.
		public static void step(float dt) {
			Application.loadPending();
			Time.advance(dt);
			Input.beginFrame();
			foreach (var b in behaviours(b => !b.started)) {
				if (b.started || !b.enabled || !b.go.activeInScene || b.destroyed) continue;
				if (!b.awoken) awake(b);
				b.started = true;
				Messages.call(Messages.of(b).start, b);
			}
			foreach (var b in behaviours(b => Messages.of(b).update != null))
				if (b.started && b.enabled && b.go.activeInScene && !b.destroyed) Messages.call(Messages.of(b).update, b);
			Coroutines.step();
			Animation.stepAll();
			Physics.step();
			Gui.beginFrame();
			foreach (var b in behaviours(b => Messages.of(b).onGUI != null))
				if (b.started && b.enabled && b.go.activeInScene && !b.destroyed) Messages.call(Messages.of(b).onGUI, b);
			guiLines = Gui.endFrame();
			destroyMarked();
		}

		// New prefab root: not in the scene, never gets messages, survives scene loads.
		public static GameObject prefab(string name) {
			var go = new GameObject(name);
			go.isPrefabRoot = go.inPrefab = true;
			return go;
		}

		// Active, not destroyed, non-prefab objects, in creation order.
		public static List<GameObject> sceneObjects() => objects.Where(go => go.activeInScene).ToList();

		// For tests: destroy everything (prefabs too) and forget all state.
		public static void reset() {
			foreach (var go in objects.ToArray()) destroyNow(go);
			objects.Clear();
			marked.Clear();
			Coroutines.clear();
			Physics.clear();
			Application.reset();
			Input.clear();
			PlayerPrefs.clear();
			Time.reset();
			guiLines = new List<string>();
		}

		internal static void register(GameObject go) => objects.Add(go);

		// Those MonoBehaviours of the active scene objects that pass the filter: a snapshot in creation order.
		static List<MonoBehaviour> behaviours(Func<MonoBehaviour, bool> filter) {
			var list = new List<MonoBehaviour>();
			foreach (var go in objects)
				if (go.activeInScene)
					foreach (var c in go.components) if (c is MonoBehaviour b && filter(b)) list.Add(b);
			return list;
		}

		// Runs a scene builder: no Awake while it runs, then every active scene object's behaviours.
		internal static void buildScene(Action build) {
			building = true;
			try { build(); } finally { building = false; }
			foreach (var go in objects.ToArray()) awake(go);
		}

		internal static void componentAdded(Component c) {
			if (c is MonoBehaviour b && !building && b.go.activeInScene) awake(b);
		}

		// Awakes the never-awoken behaviours of an active scene object.
		internal static void awake(GameObject go) {
			if (building) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.awoken && go.activeInScene) awake(b);
		}

		static void awake(MonoBehaviour b) {
			b.awoken = true;
			Messages.call(Messages.of(b).awake, b);
		}

		internal static void markDestroyed(Object obj) {
			if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyMarked) return;
			obj.destroyMarked = true;
			marked.Add(obj);
		}

		static void destroyMarked() {
			var list = marked.ToArray();
			marked.Clear();
			foreach (var obj in list) destroyNow(obj);
			if (list.Length > 0) objects.RemoveAll(go => go.destroyed);
		}

		// Destroys at once: a GameObject with its children, or a single component.
		internal static void destroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				go.tr.parentTr?.children.Remove(go.tr);
				foreach (var t in go.tr.hierarchy().ToList()) {
					foreach (var c in t.go.components) c.destroyed = true;
					t.go.destroyed = true;
				}
			} else if (obj is Component c && !(c is Transform)) {
				c.destroyed = true;
				c.go.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		// Every scene object goes; prefabs stay.
		internal static void clearScene() {
			foreach (var go in objects.ToArray())
				if (!go.destroyed && !go.inPrefab && go.tr.parentTr == null) destroyNow(go);
			objects.RemoveAll(go => go.destroyed);
			Coroutines.dropStopped();
			Physics.clear();
		}
	}

	public static class Time {
		public static float deltaTime;            // the step scaled by timeScale
		public static float time;                 // scaled time since start
		public static float timeScale = 1f;
		public static float realtimeSinceStartup; // sum of unscaled steps
		internal static int frame;
		internal static double exactTime, exactRealtime; // sums kept in double, so waits end on time

		internal static void advance(float dt) {
			frame++;
			deltaTime = dt * timeScale;
			exactTime += deltaTime;
			exactRealtime += dt;
			time = (float)exactTime;
			realtimeSinceStartup = (float)exactRealtime;
		}

		internal static void reset() {
			exactTime = exactRealtime = 0;
			deltaTime = time = realtimeSinceStartup = 0;
			timeScale = 1f;
			frame = 0;
		}
	}

	public static class Application {
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int pending = -1;
		public static bool quitRequested; // set by Quit()
		public static int loadedLevel;
		public static int targetFrameRate;

		// Registers a scene: its build index is the order of the calls.
		public static void addScene(string name, Action build) => scenes.Add((name, build));

		// Takes effect at the next Engine.step.
		public static void LoadLevel(int index) {
			if (index < 0 || index >= scenes.Count) throw new ArgumentException("no scene with index " + index);
			pending = index;
		}

		public static void LoadLevel(string name) {
			int i = scenes.FindIndex(s => s.name == name);
			if (i < 0) throw new ArgumentException("no scene named " + name);
			pending = i;
		}

		public static void Quit() => quitRequested = true;

		internal static void loadPending() {
			if (pending < 0) return;
			int index = pending;
			pending = -1;
			Engine.clearScene();
			loadedLevel = index;
			Engine.buildScene(scenes[index].build);
			Engine.sceneLoaded?.Invoke(scenes[index].name);
		}

		internal static void reset() {
			scenes.Clear();
			pending = -1;
			loadedLevel = 0;
			quitRequested = false;
		}
	}
}
