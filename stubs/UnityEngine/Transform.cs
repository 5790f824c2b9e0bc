// Stand-in for the Unity engine: Transform (hierarchy, local and world pose, rotations, lookup).
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Transform : Component {
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Quaternion localRot = Quaternion.identity;

		internal Transform() { }

		public Transform parent {
			get => parentTr;
			set {
				if (value == parentTr) return;
				for (var p = value; p != null; p = p.parentTr)
					if (p == this) return; // would make a loop
				// Keep the world pose, as the engine does.
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				parentTr?.children.Remove(this);
				parentTr = value;
				value?.children.Add(this);
				// Objects under a prefab (at any depth) are part of it.
				bool inPrefab = value == null ? go.isPrefabRoot : value.go.inPrefab;
				foreach (var t in hierarchy()) t.go.inPrefab = inPrefab;
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
		}
		static float div(float a, float b) => b == 0 ? 0 : a / b;

		// This transform and every descendant, depth first.
		internal IEnumerable<Transform> hierarchy() {
			yield return this;
			foreach (var c in children.ToArray())
				foreach (var d in c.hierarchy()) yield return d;
		}

		// A child by name, or a descendant by path "Child/Grandchild"; inactive ones too.
		public Transform Find(string path) {
			Transform t = this;
			foreach (var part in path.Split('/')) {
				Transform next = null;
				foreach (var c in t.children) if (c.go.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 q = localPosition + localRot * Vector3.Scale(localScale, p);
			return parentTr == null ? q : parentTr.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRot) * (p - localPosition);
			return new Vector3(div(q.x, localScale.x), div(q.y, localScale.y), div(q.z, localScale.z));
		}

		public Vector3 position {
			get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
			set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
		}

		public Quaternion localRotation {
			get => localRot;
			set => localRot = value.normalized;
		}

		public Quaternion rotation {
			get => parentTr == null ? localRot : (parentTr.rotation * localRot).normalized;
			set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
		}

		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 localEulerAngles {
			get => localRot.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		// The world scale, ignoring rotation (the engine's is approximate too).
		public Vector3 lossyScale => parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale);

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		// Rotations in degrees about local axes.
		public void Rotate(float x, float y, float z) => localRotation = localRot * Quaternion.Euler(x, y, z);
		public void Rotate(Vector3 axis, float angle) => localRotation = localRot * Quaternion.AngleAxis(angle, axis);

		// The old two-argument form: turn by angle degrees about a world axis through this position.
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;

		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
	}
}
