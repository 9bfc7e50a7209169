/*
 * Invokes a UnityEvent or UnityAction only when it is non-null; as static extension methods they
 * can be called on a null reference without throwing.
 */
using UnityEngine.Events;

namespace Assets.Scripts.Utilities {
	public static class UtilitiesExtensionMethods {
		public static void SafeInvoke (this UnityEvent e) {
			if (e != null) {
				e.Invoke();  
			}
		}

		public static void SafeInvoke (this UnityAction action) {
			if (action != null) {
				action.Invoke();
			}
		}
	}
}
