// Stand-in for the Unity engine: the base object (null when destroyed), components and behaviours.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objName;
		internal bool destroyed;      // gone: compares equal to null
		internal bool destroyMarked;  // Destroy was called; removed at the frame's end

		public virtual string name { get => objName; set => objName = value; }

		static bool isNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool an = isNull(a), bn = isNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !isNull(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static Object Instantiate(Object original) => Cloner.instantiate(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.instantiate(original);
		public static void Destroy(Object obj) => Engine.markDestroyed(obj);

		// Called on a fresh clone after its fields were copied: reset the engine's own state.
		internal virtual void onCloned() {
			destroyed = false;
			destroyMarked = false;
		}

		public override string ToString() => (objName ?? "") + " (" + GetType().Name + ")";
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public Renderer renderer => go.renderer;
		public Animation animation => go.animation;
		public AudioSource audio => go.GetComponent<AudioSource>();
		public T GetComponent<T>() => go.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal Handlers handlers; // its type's messages, looked up once

		internal override void onCloned() {
			base.onCloned();
			awoken = started = false;
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.start(this, routine);

		// Starts the coroutine method of this name (any access level, no parameters).
		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = Messages.find(GetType(), methodName, 0);
			if (m == null) throw new MissingMethodException(GetType().Name, methodName);
			return StartCoroutine((IEnumerator)Messages.invoke(m, this));
		}

		public static void print(object message) => Debug.Log(message);
	}
}
