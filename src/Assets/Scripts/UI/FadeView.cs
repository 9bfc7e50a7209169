using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI {
	[RequireComponent(typeof(CanvasGroup))]
	public class FadeView : View {
		[SerializeField]
		private float fadeDuration;

		private CanvasGroup canvasGroup;
		
		private void Awake () {
			canvasGroup = GetComponent<CanvasGroup>();
		}

		public override void Show () {
			base.Show();
			gameObject.SetActive(true);
			// Alpha is reset to 0 so every show fades in from fully transparent, and a hide fade
			// still running is killed so its completion can't deactivate the view.
			canvasGroup.alpha = 0f;
			canvasGroup.DOKill();
			canvasGroup.DOFade(1f, fadeDuration);
		}

		public override void Hide () {
			base.Hide();
			// The object is deactivated only after the fade ends, so it stays visible while it
			// fades.
			canvasGroup.DOFade(0f, fadeDuration).OnComplete(() => {
				gameObject.SetActive(false);
			});
		}
	}
}
