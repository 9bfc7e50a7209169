/*
 * Keeps the Button component disabled from Awake until enough clicks land on the object, counted
 * through IPointerClickHandler; once enabled it is never disabled again here.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Utilities.UI {
	[RequireComponent(typeof(Button))]
	public class MulticlickButtonLocker : MonoBehaviour, IPointerClickHandler {
		[SerializeField]
		private int clicksToUnlock = 3;
		
		private int clicksPerformed;
		private Button button;

		private void Awake () {
			button = GetComponent<Button>();
			button.enabled = false;
		}

		public void OnPointerClick (PointerEventData eventData) {
			clicksPerformed++;
			
			// The threshold is one below clicksToUnlock: with the default 3, the second click
			// enables the Button.
			if (clicksPerformed >= clicksToUnlock - 1) {
				if (!button.enabled) {
					button.enabled = true;
				}
			}
		}
	}
}
