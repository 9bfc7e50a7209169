// Stand-in for the Flurry analytics SDK: MonoSingleton finds or makes a kept object with T;
// StartSession prints that a session started.
using System;
using UnityEngine;

namespace Analytics {
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
		public static T Instance {
			get {
				T found = FindObjectOfType<T>();
				if (found == null) {
					var go = new GameObject(typeof(T).Name, typeof(T));
					DontDestroyOnLoad(go);
					found = go.GetComponent<T>();
				}
				return found;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry> {
		public void StartSession (string androidApiKey, string iosApiKey) { Console.WriteLine("[flurry] session started"); }
	}
}
