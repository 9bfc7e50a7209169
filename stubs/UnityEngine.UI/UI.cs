// Stand-in for Unity's UI components: Text, Image, InputField and Button (a click invokes onClick
// when the button is enabled and interactable).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class InputField : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour, IPointerClickHandler {
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;

		public void OnPointerClick (PointerEventData eventData) {
			if (enabled && interactable) {
				onClick.Invoke();
			}
		}
	}
}
