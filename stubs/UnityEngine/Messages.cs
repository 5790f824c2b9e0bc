// Stand-in for the Unity engine: messages to behaviours by reflection (any access level, base classes too).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	// The engine's messages a behaviour type has (null when it has not).
	internal sealed class Handlers {
		internal MethodInfo awake, start, update, onGUI, enter, stay, exit;
		internal bool listens => enter != null || stay != null || exit != null;
	}

	internal static class Messages {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, Handlers> handlers = new Dictionary<Type, Handlers>();

		// The method of this name with this many parameters, declared on the type or a base class; null if none.
		internal static MethodInfo find(Type type, string name, int parameters) {
			var key = (type, name, parameters);
			if (cache.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (var m in t.GetMethods(flags))
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) {
						found = m;
						break;
					}
				if (found != null) break;
			}
			cache[key] = found;
			return found;
		}

		internal static Handlers of(MonoBehaviour b) {
			if (b.handlers != null) return b.handlers;
			Type type = b.GetType();
			if (!handlers.TryGetValue(type, out var h)) {
				handlers[type] = h = new Handlers {
					awake = find(type, "Awake", 0), start = find(type, "Start", 0), update = find(type, "Update", 0),
					onGUI = find(type, "OnGUI", 0), enter = find(type, "OnTriggerEnter", 1),
					stay = find(type, "OnTriggerStay", 1), exit = find(type, "OnTriggerExit", 1)
				};
			}
			return b.handlers = h;
		}

		// Calls the method (if any) and ignores its return value. As in the engine, an exception
		// is reported and the frame goes on.
		internal static void call(MethodInfo m, MonoBehaviour b, params object[] args) {
			if (m == null) return;
			try {
				invoke(m, b, args);
			} catch (Exception e) {
				report(e, b.GetType().Name + "." + m.Name);
			}
		}

		internal static void send(MonoBehaviour b, string name, params object[] args) => call(find(b.GetType(), name, args.Length), b, args);

		// Sends to every behaviour of an active scene object.
		internal static void sendToObject(GameObject go, string name, params object[] args) {
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && go.activeInScene) send(b, name, args);
		}

		internal static void report(Exception e, string where) => Console.Error.WriteLine("Exception in " + where + ": " + e);

		internal static object invoke(MethodInfo m, object target, params object[] args) {
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) when (e.InnerException != null) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
