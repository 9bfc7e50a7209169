using Assets.Scripts.Utilities.DesignPatterns.Singleton;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Audio {
	/// <summary>
	/// The music player, kept across scenes: plays its music looped and fades it out and back in.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class AudioPlayer : PersistentSingletonBehaviour<AudioPlayer> {
		[SerializeField]
		private float fadeDuration = 1f;

		private void Start () {
			AudioSource music = GetComponent<AudioSource>();
			music.loop = true;
			music.Play();
		}

		public void FadeOut () {
			GetComponent<AudioSource>().DOFade(0f, fadeDuration);
		}

		public void FadeIn () {
			GetComponent<AudioSource>().DOFade(1f, fadeDuration);
		}
	}
}
