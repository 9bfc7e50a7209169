/*
 * Gives lazy static access to an active scene object of type T and caches it; when none is found
 * it logs an error, returns null and searches again on the next access.
 */
using UnityEngine;

namespace Assets.Scripts.Utilities.DesignPatterns {
	public class SingleBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T>();

					if (instance == null) {
						Debug.LogError(typeof(T).Name + " Instance not found!");
					}
				}

				return instance;
			}
		}
	}
}
