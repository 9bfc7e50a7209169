// Stand-in for Unity's platform classes: Input (the host's mouse; no touches), Screen (1024 x 768),
// Application (a desktop player; OpenURL prints), Debug (prints), Handheld, Resources (nothing
// to load), JsonUtility (System.Text.Json over public fields) and PlayerPrefs (a file that the
// next run reads: PLAYERPREFS_PATH, else playerprefs.txt in the user's data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Input {
		internal static bool mouseHeld;
		public static Vector3 mousePosition;
		/// <summary>
		/// This stub reports only button 0, while Unity also reports buttons 1 and 2, the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void OpenURL (string url) { Console.WriteLine("[open] " + url); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine("[log] " + message); }
		public static void LogError (object message) { Console.WriteLine("[error] " + message); }
	}

	public static class Handheld {
		public static void StartActivityIndicator () { }
		public static void StopActivityIndicator () { }
	}

	public static class Resources {
		public static Object Load (string path) { return null; }
	}

	public static class JsonUtility {
		public static string ToJson (object obj) {
			// This also writes public properties, unlike Unity's JsonUtility, which writes only
			// public and serialized fields.
			return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values;

		static string FilePath {
			get {
				return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "playerprefs.txt");
			}
		}

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt (string key, int value) { Values[key] = value; }

		public static void Save () {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
		}
	}
}
