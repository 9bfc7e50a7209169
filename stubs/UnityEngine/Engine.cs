// Not Unity's API: the engine's loop for the host program. It calls the scripts' lifecycle methods
// by reflection as Unity does, runs coroutines and frames of 0.02 s, loads scenes from the builders
// the host registers, and takes the host's mouse and pointer input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<string> sceneOrder = new List<string>();
		internal static Scene activeScene;
		internal static string pendingScene;
		static bool loading;
		static List<Action> nextFrame = new List<Action>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		class Routine {
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waiting;
			public float waited;
		}

		public static void RegisterScene (string name, Action builder) {
			scenes[name] = builder;
			sceneOrder.Add(name);
		}

		/// <summary>Takes a built object (and its children) out of the scene: a prefab to Instantiate.</summary>
		public static GameObject MakePrefab (GameObject go) {
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) {
				MakePrefab(child.gameObject);
			}
			return go;
		}

		public static void SetMouse (bool held, Vector2 position) {
			Input.mouseHeld = held;
			Input.mousePosition = position;
		}

		public static void PointerDown (GameObject go) { Send<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData())); }
		public static void PointerDrag (GameObject go) { Send<IDragHandler>(go, h => h.OnDrag(new PointerEventData())); }
		public static void PointerUp (GameObject go) { Send<IPointerUpHandler>(go, h => h.OnPointerUp(new PointerEventData())); }
		public static void PointerClick (GameObject go) { Send<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData())); }

		static void Send<T> (GameObject go, Action<T> send) {
			foreach (T handler in go.components.OfType<T>().ToList()) {
				if (!(handler is Behaviour b) || b.enabled) {
					send(handler);
				}
			}
		}

		/// <summary>The components of the active objects, for the host's screen.</summary>
		public static List<Component> Shown () {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
		}

		/// <summary>Runs an action at the end of the next frame (the SDK stand-ins' answers).</summary>
		internal static void NextFrame (Action action) {
			nextFrame.Add(action);
		}

		/// <summary>Loads the scene at once, as at the start of the game.</summary>
		public static void LoadScene (string name) {
			pendingScene = name;
			LoadPending();
		}

		public static void RunFrames (int count) {
			for (int i = 0; i < count; i++) {
				Frame();
			}
		}

		/// <summary>Runs one frame; true when a scene was loaded at its end.</summary>
		public static bool Frame () {
			List<Action> due = nextFrame;
			nextFrame = new List<Action>();
			foreach (MonoBehaviour b in Behaviours(false)) {
				if (Runs(b) && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			// Every frame lasts exactly FrameTime and FixedUpdate runs once per frame, so both
			// passes see a deltaTime of 0.02; in Unity, Update's deltaTime follows the real time
			// elapsed, and FixedUpdate may run zero or several times in a frame.
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour b in Behaviours(true)) {
				if (Runs(b)) {
					Call(b, "FixedUpdate");
				}
			}
			Physics2D.Step();
			Resume(true);
			foreach (MonoBehaviour b in Behaviours(true)) {
				if (Runs(b)) {
					Call(b, "Update");
				}
			}
			Resume(false);
			due.ForEach(a => a());
			return LoadPending();
		}

		static bool LoadPending () {
			if (pendingScene == null) {
				return false;
			}
			string name = pendingScene;
			pendingScene = null;
			Scene old = activeScene;
			foreach (GameObject go in objects.ToList()) {
				if (go.transform.parent == null && !go.kept) {
					Destroy(go);
				}
			}
			if (old.name != null) {
				SceneManager.sceneUnloaded?.Invoke(old);
			}
			// buildIndex is the scene's place in RegisterScene order, not in a build list; a name
			// that was never registered gives -1 here, and the next line throws
			// KeyNotFoundException, whereas Unity's LoadScene logs an error instead.
			activeScene = new Scene { name = name, buildIndex = sceneOrder.IndexOf(name), path = "Assets/Scenes/" + name + ".unity" };
			loading = true;
			scenes[name]();
			loading = false;
			foreach (GameObject go in objects.ToList()) {
				Refresh(go);
			}
			SceneManager.sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
			return true;
		}

		static List<MonoBehaviour> Behaviours (bool startedOnly) {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>()
				.Where(b => !startedOnly || b.started).ToList();
		}

		static bool Runs (MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Brings each behaviour of the object and its children in line with its active state:
		/// Awake and OnEnable when it becomes active, OnDisable when it stops being so.</summary>
		internal static void Refresh (GameObject go) {
			if (loading || go.prefab || go.destroyed) {
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
				if (active && !b.awoken && !b.destroyed) {
					b.awoken = true;
					Call(b, "Awake");
				}
				bool enable = b.enabled && !b.destroyed && go.activeInHierarchy;
				if (enable != b.onEnabled) {
					b.onEnabled = enable;
					Call(b, enable ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToList()) {
				Refresh(child.gameObject);
			}
		}

		internal static void Destroy (GameObject go) {
			if (go.destroyed) {
				return;
			}
			foreach (Transform child in go.transform.children.ToList()) {
				Destroy(child.gameObject);
			}
			foreach (Component c in go.components.ToList()) {
				DestroyComponent(c);
			}
			go.destroyed = true;
			objects.Remove(go);
			go.transform.parentTransform?.children.Remove(go.transform);
		}

		internal static void DestroyComponent (Component c) {
			if (c.destroyed) {
				return;
			}
			if (c is MonoBehaviour b) {
				if (b.onEnabled) {
					b.onEnabled = false;
					Call(b, "OnDisable");
				}
				if (b.awoken) {
					Call(b, "OnDestroy");
				}
			}
			c.destroyed = true;
			routines.RemoveAll(r => r.owner == c);
		}

		internal static MethodInfo FindMethod (Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo found)) {
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[(type, name)] = found;
			}
			return found;
		}

		/// <summary>Calls a message method if the behaviour has one, with the argument where it takes one.</summary>
		internal static void Call (MonoBehaviour b, string name, object arg = null) {
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) {
				return;
			}
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void SendMessage (GameObject go, string name, object arg) {
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
				if (Runs(b)) {
					Call(b, name, arg);
				}
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			var r = new Routine { owner = owner };
			r.stack.Push(routine);
			Step(r);
			if (r.stack.Count > 0) {
				routines.Add(r);
			}
			// The handle is not tied to the routine: a coroutine that yields it is stepped again
			// in the next coroutine pass after Update, as after yield null, whereas in Unity it
			// waits until the started routine has finished.
			return new Coroutine();
		}

		static void Step (Routine r) {
			while (r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek();
				if (!top.MoveNext()) {
					r.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested) {
					r.stack.Push(nested);
					continue;
				}
				r.waiting = top.Current;
				r.waited = 0;
				return;
			}
		}

		static void Resume (bool fixedStep) {
			foreach (Routine r in routines.ToList()) {
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) {
					routines.Remove(r);
					continue;
				}
				if ((r.waiting is WaitForFixedUpdate) != fixedStep) {
					continue;
				}
				if (r.waiting is WaitForSeconds w) {
					r.waited += FrameTime;
					if (r.waited < w.seconds - 0.0001f) {
						continue;
					}
				}
				Step(r);
				if (r.stack.Count == 0) {
					routines.Remove(r);
				}
			}
		}
	}

	public static class Time {
		public static float deltaTime = Engine.FrameTime;
	}
}
