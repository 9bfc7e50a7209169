/*
 * Keeps one instance of T alive across scene loads: in Awake a second instance destroys its own
 * GameObject, and otherwise the found object is kept.
 */
using UnityEngine;

namespace Assets.Scripts.Utilities.DesignPatterns.Singleton {
	public abstract class PersistentSingletonBehaviour<T> : SingletonBehaviour<T> where T : MonoBehaviour {
		#region methods

		public virtual void Awake () {
			T objectExisting = FindObjectOfType<T>();

			if (objectExisting != null && objectExisting != this) {
				Destroy(gameObject);
			} else {
				// The object is moved to the scene root first because DontDestroyOnLoad only works
				// on root GameObjects.
				objectExisting.gameObject.transform.parent = null;
				DontDestroyOnLoad(objectExisting.gameObject);
			}
		}

		#endregion
	}
}
