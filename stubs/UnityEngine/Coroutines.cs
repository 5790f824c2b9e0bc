// Stand-in for the Unity engine: coroutines and what they can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;     // not before this frame
		internal double resumeTime;   // not before this scaled time (WaitForSeconds)
		internal object waitFor;      // a WWW or Coroutine to finish first
	}

	internal static class Coroutines {
		static readonly List<Coroutine> running = new List<Coroutine>();

		// Runs at once up to the first yield.
		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			advance(c);
			return c;
		}

		static void advance(Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (System.Exception e) {
				Messages.report(e, "coroutine of " + c.owner.GetType().Name);
				more = false;
			}
			if (!more) {
				c.done = true;
				// Those waiting for it go on at once.
				foreach (var waiter in running.ToArray())
					if (waiter.waitFor == c && !waiter.done && !stopped(waiter)) advance(waiter);
				return;
			}
			object y = c.routine.Current;
			c.resumeFrame = Time.frame + 1;
			c.resumeTime = y is WaitForSeconds w ? Time.exactTime + w.seconds - 1e-6 : 0;
			c.waitFor = y is WWW || y is Coroutine ? y : null;
		}

		static bool stopped(Coroutine c) => c.done || c.owner.destroyed || !c.owner.go.activeInScene;

		static bool ready(Coroutine c) {
			if (Time.frame < c.resumeFrame || Time.exactTime < c.resumeTime) return false;
			if (c.waitFor is WWW www) return www.isDone;
			if (c.waitFor is Coroutine inner) return inner.done || stopped(inner);
			return true;
		}

		// Resumes every coroutine whose wait is over; drops those of gone or inactive objects.
		internal static void step() {
			foreach (var c in running.ToArray()) {
				if (stopped(c)) { c.done = true; continue; }
				if (ready(c)) advance(c);
			}
			running.RemoveAll(c => c.done);
		}

		internal static void dropStopped() {
			foreach (var c in running) if (stopped(c)) c.done = true;
			running.RemoveAll(c => c.done);
		}

		internal static void clear() => running.Clear();
	}
}
