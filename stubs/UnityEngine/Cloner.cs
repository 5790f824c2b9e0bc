// Stand-in for the Unity engine: Instantiate, a deep clone of a whole hierarchy by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Cloner {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// Clones the object's hierarchy (a component's: its GameObject's); returns the counterpart
		// of the original. The clone is a scene object; active ones get Awake at once.
		internal static Object instantiate(Object original) {
			if (original == null) throw new ArgumentException("Instantiate: the original is null");
			GameObject rootGo = original is Component oc ? oc.go : (GameObject)original;

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			var newObjects = new List<GameObject>();
			foreach (var t in rootGo.tr.hierarchy()) {
				var go = t.go;
				var copy = GameObject.bare(t == rootGo.tr ? go.name + "(Clone)" : go.name);
				copy.tag = go.tag;
				copy.activeSelf = go.activeSelf;
				map[go] = copy;
				newObjects.Add(copy);
				foreach (var c in go.components) {
					if (c.destroyed) continue;
					var cc = c is Transform ? (Component)new Transform() : (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
					map[c] = cc;
					pairs.Add((c, cc));
				}
			}
			foreach (var (from, to) in pairs) {
				if (from is Transform ft) {
					var tt = (Transform)to;
					tt.localScale = ft.localScale;
					if (ft == rootGo.tr) {
						// The clone has no parent and takes the original's world pose.
						tt.localPosition = ft.position;
						tt.localRotation = ft.rotation;
					} else {
						tt.localPosition = ft.localPosition;
						tt.localRotation = ft.localRotation;
						tt.parentTr = (Transform)map[ft.parentTr];
						tt.parentTr.children.Add(tt);
					}
				} else {
					foreach (var f in fields(from.GetType())) f.SetValue(to, copyValue(f.GetValue(from), map));
					to.onCloned();
				}
				((GameObject)map[from.go]).attach(to);
			}
			foreach (var go in newObjects) Engine.register(go);
			foreach (var go in newObjects) Engine.awake(go);
			return map[original];
		}

		// Every instance field of the type and its base classes.
		static FieldInfo[] fields(Type type) {
			if (fieldCache.TryGetValue(type, out var list)) return list;
			var result = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					result.Add(f);
			return fieldCache[type] = result.ToArray();
		}

		// Objects of the cloned hierarchy become their clones; arrays and lists are copied (with
		// their elements mapped); other values stay.
		static object copyValue(object v, Dictionary<Object, Object> map) {
			switch (v) {
			case null:
				return null;
			case Object o:
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			case Array a:
				var arr = (Array)a.Clone();
				if (arr.Rank == 1 && !a.GetType().GetElementType().IsPrimitive)
					for (int i = 0; i < arr.Length; i++) arr.SetValue(copyValue(arr.GetValue(i), map), i);
				return arr;
			}
			Type type = v.GetType();
			if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(List<>)) return v;
			var list = (IList)Activator.CreateInstance(type);
			foreach (var e in (IList)v) list.Add(copyValue(e, map));
			return list;
		}
	}
}
