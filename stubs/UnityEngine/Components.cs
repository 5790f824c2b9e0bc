// Stand-in for the Unity engine: sound sources, renderers and materials, text meshes, particles.
using System;

namespace UnityEngine {
	// Only the playing state and settings: nothing is heard.
	public class AudioSource : Behaviour {
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		bool playing;
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Pause() => playing = false;
		public void Stop() => playing = false;
	}

	public class Material : Object {
		public Color color = Color.white;
		public Material() { name = "Material"; }
		internal Material(Material source) {
			name = source.name;
			color = source.color;
		}
	}

	// Holds its own copies of the materials it is given; cloned with its object.
	public class Renderer : Component {
		public bool enabled = true;
		Material[] mats = { new Material() };

		public Material material {
			get {
				if (mats.Length == 0) mats = new[] { new Material() };
				return mats[0];
			}
			set {
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value == null ? null : new Material(value);
			}
		}

		public Material[] materials {
			get => mats;
			set => mats = Array.ConvertAll(value, m => m == null ? null : new Material(m));
		}

		internal override void onCloned() {
			base.onCloned();
			mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m));
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
	}
}
