// Stand-in for DOTween: DOFade on a CanvasGroup (alpha) or an AudioSource (volume) over a duration,
// advanced each frame by a runner object kept across scenes. OnComplete runs at the end. A new fade
// on a target replaces the one running on it; a fade whose target is destroyed is dropped. DOKill
// drops the fade running on a target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback ();

	public class Tweener {
		internal Component target;
		internal Action<float> setter;
		internal float from, to, duration, elapsed;
		internal TweenCallback onComplete;

		public Tweener OnComplete (TweenCallback action) {
			onComplete = action;
			return this;
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOFade (this CanvasGroup target, float endValue, float duration) {
			return TweenRunner.Add(new Tweener { target = target, setter = v => target.alpha = v, from = target.alpha, to = endValue, duration = duration });
		}

		public static Tweener DOFade (this AudioSource target, float endValue, float duration) {
			return TweenRunner.Add(new Tweener { target = target, setter = v => target.volume = v, from = target.volume, to = endValue, duration = duration });
		}

		public static void DOKill (this Component target) {
			TweenRunner.Kill(target);
		}
	}

	class TweenRunner : MonoBehaviour {
		static List<Tweener> tweens = new List<Tweener>();
		static TweenRunner runner;

		internal static Tweener Add (Tweener tween) {
			if (runner == null) {
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			Kill(tween.target);
			tweens.Add(tween);
			return tween;
		}

		internal static void Kill (Component target) {
			tweens.RemoveAll(t => ReferenceEquals(t.target, target));
		}

		void Update () {
			foreach (Tweener t in tweens.ToList()) {
				if (t.target == null) {
					tweens.Remove(t);
					continue;
				}
				t.elapsed += Time.deltaTime;
				float progress = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
				t.setter(t.from + (t.to - t.from) * progress);
				if (progress >= 1 && tweens.Remove(t)) {
					t.onComplete?.Invoke();
				}
			}
		}
	}
}
