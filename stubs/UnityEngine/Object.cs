// Stand-in for Unity's UnityEngine.Object: a destroyed object compares equal to null; Destroy,
// DontDestroyOnLoad, FindObjectOfType and Instantiate (a deep copy of an object and its children).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator == (Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>
		/// Destruction happens at once here, with OnDisable and OnDestroy called inside this call
		/// and the object gone from lookups straight away, whereas Unity destroys the object after
		/// the current Update loop.
		/// </summary>
		public static void Destroy (Object o) {
			if (o is GameObject go) {
				Engine.Destroy(go);
			} else if (o is Component c) {
				Engine.DestroyComponent(c);
			}
		}

		public static void DontDestroyOnLoad (Object o) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			foreach (GameObject go in Engine.objects.ToList()) {
				if (go.activeInHierarchy && go.GetComponent(typeof(T)) is T found) {
					return found;
				}
			}
			return null;
		}

		public static T Instantiate<T> (T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in map.ToList()) {
				if (pair.Key is Component c && !(c is Transform)) {
					CopyFields(c, (Component)pair.Value, map);
				}
			}
			copy.name = source.name + "(Clone)";
			Engine.Refresh(copy);
			return original is GameObject ? (T)(object)copy : (T)map[original];
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			if (source.transform is RectTransform rect) {
				copy.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
			}
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (c is Transform) {
					continue;
				}
				var made = (Component)Activator.CreateInstance(c.GetType());
				made.gameObject = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields (Component from, Component to, Dictionary<object, object> map) {
			if (from is Behaviour b) {
				((Behaviour)to).isEnabled = b.isEnabled;
			}
			// Every instance field below the Unity base classes is copied, private and
			// non-serialized ones included, where Unity's Instantiate copies only serialized
			// fields; values that point into the copied tree are redirected to their copies
			// through the map.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue (object value, Dictionary<object, object> map) {
			if (value != null && map.TryGetValue(value, out object mapped)) {
				return mapped;
			}
			if (value is UnityEvent e) {
				var copy = (UnityEvent)Activator.CreateInstance(e.GetType());
				foreach (UnityAction a in e.listeners) {
					copy.AddListener(a.Target != null && map.TryGetValue(a.Target, out object target)
						? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, a.Method)
						: a);
				}
				return copy;
			}
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent (Type type) { this.type = type; }
	}
}
