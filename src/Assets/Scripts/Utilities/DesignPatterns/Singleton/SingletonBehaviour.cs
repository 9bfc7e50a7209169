/*
 * Gives lazy static access to a T: the cached instance, else an active scene object of type T,
 * else a new GameObject named after T with a T component added. The search and creation run again
 * whenever the cache compares as null, which includes after the cached object is destroyed.
 */
using UnityEngine;

namespace Assets.Scripts.Utilities.DesignPatterns.Singleton {
	public abstract class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
		#region properties

		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T>();

					if (instance == null) {
						instance = CreateSingletonObject();
					}
				}

				return instance;
			}
		}

		#endregion

		#region methods
		
		private static T CreateSingletonObject () {
			GameObject obj = new GameObject(typeof(T).Name + "_Singleton", typeof(T));

			return obj.GetComponent<T>();
		}

		#endregion
	}
}
