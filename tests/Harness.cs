using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh game: the objects of the last one destroyed, every static of the
/// game, the stand-ins and the host back to its start value, and an empty PlayerPrefs file.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string prefsPath;
	static readonly Dictionary<FieldInfo, object> startValues = new Dictionary<FieldInfo, object>();

	static GameTest () {
		foreach (Assembly assembly in new[] { typeof(Engine).Assembly, typeof(GameOverController).Assembly, typeof(Program).Assembly }) {
			foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters)) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly)) {
					startValues[f] = f.GetValue(null);
				}
			}
		}
	}

	/// <summary>With a saved file's path, a new run of the program on that file.</summary>
	protected GameTest (string savedPrefs = null) {
		// Destroying runs OnDestroy, which may make a singleton again: destroy until none is left.
		while (Engine.Shown().Count > 0) {
			foreach (Component c in Engine.Shown()) {
				UnityEngine.Object.Destroy(c.gameObject);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> start in startValues) {
			object value = start.Value;
			start.Key.SetValue(null, value is IEnumerable && !(value is string) ? Activator.CreateInstance(value.GetType()) : value);
		}
		prefsPath = savedPrefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
	}

	public void Dispose () {
		File.Delete(prefsPath);
	}

	/// <summary>Runs the host program on typed input; returns what it printed.</summary>
	protected static string Play (params string[] lines) {
		return Printed(Program.Main, lines);
	}

	/// <summary>What an action printed, given input lines to read.</summary>
	protected static string Printed (Action action, params string[] lines) {
		TextReader oldIn = Console.In;
		TextWriter oldOut = Console.Out;
		var output = new StringWriter();
		Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetIn(oldIn);
			Console.SetOut(oldOut);
		}
		return output.ToString();
	}

	/// <summary>The last screen the host printed.</summary>
	protected static string LastScreen (string output) {
		return output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));
	}

	protected static string TextOf (string name) {
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	protected static void LoadScene (string name) {
		Scenes.Register();
		Engine.LoadScene(name);
		Engine.Frame();
	}
}
