// The host program: it does the engine's part. It registers the game's scenes, loads MainMenu, then
// reads typed commands, one a line, runs a frame after each and prints the screen; the end of the
// input is the quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	public static void Main () {
		Scenes.Register();
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		PrintScreen();
		string line;
		while ((line = Console.In.ReadLine()) != null) {
			if (line.Trim().Length > 0) {
				Run(line.Trim().Split(' '));
				PrintScreen();
			}
		}
		// The end of the input is the application's quit, when Unity writes PlayerPrefs to disk.
		PlayerPrefs.Save();
	}

	static void Run (string[] words) {
		switch (words[0]) {
			case "click":
				Do(words[1], Engine.PointerClick);
				break;
			case "type":
				Do(words[1], go => go.GetComponent<InputField>().text = string.Join(" ", words.Skip(2)));
				break;
			case "down":
			case "drag":
				Engine.SetMouse(true, new Vector2(Number(words[1]), Number(words[2])));
				if (words.Length > 3) {
					Do(words[3], words[0] == "down" ? Engine.PointerDown : Engine.PointerDrag);
				}
				break;
			case "up":
				Engine.SetMouse(false, Input.mousePosition);
				if (words.Length > 1) {
					Do(words[1], Engine.PointerUp);
				}
				break;
			case "wait":
				Frames((int)Number(words[1]) - 1);
				break;
			case "push":
				PushServer.Open(new Dictionary<string, object> { { "VALUE", words[1] } });
				break;
			case "earn":
				OfferServer.Credit((int)Number(words[1]));
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return;
		}
		Frames(1);
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			if (Engine.Frame()) {
				Engine.Frame();
			}
		}
	}

	static float Number (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Do (string name, Action<GameObject> action) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("no active object " + name);
		} else {
			action(go);
		}
	}

	static void PrintScreen () {
		Console.WriteLine("== " + SceneManager.GetActiveScene().name + " ==");
		List<Component> shown = Engine.Shown();
		foreach (Text text in shown.OfType<Text>()) {
			CanvasRenderer renderer = text.GetComponent<CanvasRenderer>();
			Console.WriteLine(text.name + ": " + text.text + (renderer != null && renderer.GetAlpha() < 1 ? " (dimmed)" : ""));
		}
		foreach (Image image in shown.OfType<Image>().Where(i => i.sprite != null)) {
			Console.WriteLine(image.name + ": " + image.sprite.name);
		}
		foreach (AudioSource music in shown.OfType<AudioSource>().Where(a => a.isPlaying && a.clip != null && a.clip.name == "music")) {
			Console.WriteLine("music: " + music.volume.ToString("0.00", CultureInfo.InvariantCulture));
		}
		Camera main = Camera.main;
		if (main != null) {
			Vector3 camera = main.transform.position;
			Console.WriteLine("camera: " + camera.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + camera.y.ToString("0.0", CultureInfo.InvariantCulture));
		}
		IEnumerable<string> buttons = shown.OfType<Button>().Select(b => b.name + (b.enabled && b.interactable ? "" : " (disabled)"));
		Console.WriteLine("buttons: " + string.Join(", ", buttons));
	}
}
