// Stand-in for the Unity engine: animation clips (length, events), their playback and queues.
using System.Collections.Generic;

namespace UnityEngine {
	public enum QueueMode { CompleteOthers, PlayNow }
	public enum WrapMode { Once, Loop }

	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	// Added by the host: a length, optional events and whether it loops (default: plays once).
	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode = WrapMode.Once;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public class AnimationState {
		internal AnimationClip clip;
		internal bool playing;
		internal float time;
		internal float lastTime;   // events after this time and up to time are due
		public float speed = 1f;
		public static implicit operator bool(AnimationState s) => s != null;

		internal AnimationState copy() => (AnimationState)MemberwiseClone();
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queue = new List<string>();   // clips to play once the others have ended

		public void AddClip(AnimationClip clip, string newName) =>
			states[newName] = new AnimationState { clip = clip };

		// The clip's state, or null for an unknown clip.
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;

		// Stops the others; a clip already playing goes on without rewinding.
		public bool Play(string name) {
			var s = this[name];
			if (s == null) return false;
			stopAll(s);
			if (!s.playing) start(s);
			return true;
		}

		// Fades are not modelled: the same as Play.
		public void CrossFade(string name, float fadeLength = 0.3f) => Play(name);

		public void PlayQueued(string name, QueueMode mode = QueueMode.CompleteOthers) {
			var s = this[name];
			if (s == null) return;
			if (mode == QueueMode.PlayNow) {
				stopAll(s);
				start(s);
			} else if (anyPlaying()) {
				queue.Add(name);
			} else {
				start(s);
			}
		}

		public void CrossFadeQueued(string name, float fadeLength = 0.3f, QueueMode mode = QueueMode.CompleteOthers) =>
			PlayQueued(name, mode);

		public void Stop() => stopAll(null);

		void stopAll(AnimationState except) {
			queue.Clear();
			foreach (var s in states.Values) if (!ReferenceEquals(s, except)) s.playing = false;
		}

		static void start(AnimationState s) {
			s.playing = true;
			s.time = 0;
			s.lastTime = -1;
		}

		bool anyPlaying() {
			foreach (var s in states.Values) if (s.playing) return true;
			return false;
		}

		// Advances the playing clips by the scaled frame time and calls the events passed.
		void advance(float dt) {
			foreach (var s in new List<AnimationState>(states.Values)) {
				if (!s.playing) continue;
				s.time += dt * s.speed;
				float length = s.clip.length;
				if (s.clip.wrapMode == WrapMode.Loop && length > 0) {
					while (s.time >= length && s.playing) {
						s.time -= length;
						fireEvents(s, length);
						s.lastTime = -1;
					}
					if (s.playing) fireEvents(s, s.time);
				} else if (s.time >= length) {
					// Ends before its last events run, so they may start it again.
					s.playing = false;
					s.time = 0;
					fireEvents(s, length);
				} else {
					fireEvents(s, s.time);
				}
			}
			if (queue.Count > 0 && !anyPlaying()) {
				var next = this[queue[0]];
				queue.RemoveAt(0);
				start(next);
			}
		}

		void fireEvents(AnimationState s, float upTo) {
			float from = s.lastTime;
			s.lastTime = upTo;
			foreach (var e in s.clip.events.ToArray())
				if (e.time > from && e.time <= upTo && go.activeInScene)
					Messages.sendToObject(go, e.functionName);
		}

		internal override void onCloned() {
			base.onCloned();
			var copies = new Dictionary<string, AnimationState>();
			foreach (var kv in states) copies[kv.Key] = kv.Value.copy();
			states = copies;
			queue = new List<string>(queue);
		}

		internal static void stepAll() {
			var list = new List<Animation>();
			foreach (var go in Engine.objects)
				if (go.activeInScene)
					foreach (var c in go.components) if (c is Animation a && !a.destroyed) list.Add(a);
			foreach (var a in list)
				if (a.go.activeInScene && !a.destroyed) a.advance(Time.deltaTime);
		}
	}
}
