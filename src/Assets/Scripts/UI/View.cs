/*
 * Base class for views; isShown records whether Show or Hide ran last, and subclasses call these
 * base methods before acting.
 */
using UnityEngine;

namespace Assets.Scripts.UI {
	public abstract class View : MonoBehaviour {
		[HideInInspector]
		public bool isShown;

		public virtual void Show () {
			isShown = true;
		}

		public virtual void Hide () {
			isShown = false;
		}
	}
}
