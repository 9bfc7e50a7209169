// Stand-in for Unity's GameObject: name, tag, active state, components (honouring
// [RequireComponent]) and the lookups the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;
		internal bool prefab;

		public GameObject (string name, params Type[] types) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in types) {
				AddComponent(t);
			}
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
			Engine.Refresh(this);
		}

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) {
					AddComponent(r.type);
				}
			}
			if (type == typeof(RectTransform)) {
				var rect = new RectTransform { gameObject = this, parentTransform = transform.parentTransform, localPosition = transform.localPosition };
				rect.children.AddRange(transform.children);
				rect.children.ForEach(c => c.parentTransform = rect);
				rect.parentTransform?.children.Insert(rect.parentTransform.children.IndexOf(transform), rect);
				rect.parentTransform?.children.Remove(transform);
				components[components.IndexOf(transform)] = rect;
				transform = rect;
				return rect;
			}
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent (Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T> () {
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponentsInChildren<T> () {
			var found = new List<T>();
			if (activeInHierarchy) {
				found.AddRange(components.OfType<T>());
				foreach (Transform child in transform.children) {
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return found.ToArray();
		}

		public static GameObject Find (string name) {
			// Only whole names are compared here, so a name containing '/' is matched as it
			// stands; Unity's Find treats such a name as a path through the hierarchy.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		internal bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; Engine.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, onEnabled;

		public Coroutine StartCoroutine (System.Collections.IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine((System.Collections.IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
		}
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate : YieldInstruction { }
}
