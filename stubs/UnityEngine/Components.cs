// Stand-in for Unity's plain components: AudioSource (no sound: Play prints its clip's name), AudioClip, Animator (integer
// parameters, no clips), Camera, ParticleSystem, Sprite, Texture2D, CanvasGroup, CanvasRenderer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play () {
			isPlaying = true;
			if (clip != null) {
				Console.WriteLine("[sound] " + clip.name);
			}
		}
		public void Stop () { isPlaying = false; }
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetInteger (string name, int value) { integers[name] = value; }
		public int GetInteger (string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return new AnimatorStateInfo(); }
	}

	public struct AnimatorStateInfo {
		/// <summary>
		/// Always false in this stub, so checks on the current state never match; in Unity, IsName
		/// is true when the name matches the layer's current state.
		/// </summary>
		public bool IsName (string name) { return false; }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying = true;
		public void Stop () { isPlaying = false; }
	}

	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class CanvasGroup : Component {
		public float alpha = 1f;
	}

	public class CanvasRenderer : Component {
		float alpha = 1f;
		public void SetAlpha (float value) { alpha = value; }
		public float GetAlpha () { return alpha; }
	}
}
