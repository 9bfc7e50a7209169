/*
 * Uses the required Button's click to toggle the assigned View: a hidden view is shown and a shown
 * one is hidden, going by View.isShown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI {
	[RequireComponent(typeof(Button))]
	public class ViewSwitch : MonoBehaviour {
		[SerializeField]
		private View View;

		private void Start () {
			GetComponent<Button>().onClick.AddListener(OnClick);
		}

		private void OnClick () {
			if (View.isShown) {
				View.Hide();
			} else {
				View.Show();
			}
		}
	}
}
