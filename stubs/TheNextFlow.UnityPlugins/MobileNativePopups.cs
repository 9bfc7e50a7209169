// Stand-in for the MobileNativePopups plugin: prints the alert. A one-button alert is dismissed at
// once and runs its action; a two-button alert reads the choice (1 or 2) from the next input line.
using System;

namespace TheNextFlow.UnityPlugins {
	public static class MobileNativePopups {
		public static void OpenAlertDialog (string title, string message, string button, Action action) {
			Console.WriteLine("[alert] " + title + " " + message + " [1: " + button + "]");
			action?.Invoke();
		}

		public static void OpenAlertDialog (string title, string message, string button1, string button2, Action action1, Action action2) {
			Console.WriteLine("[alert] " + title + " " + message + " [1: " + button1 + "] [2: " + button2 + "]");
			string choice = Console.In.ReadLine()?.Trim();
			(choice == "1" ? action1 : choice == "2" ? action2 : null)?.Invoke();
		}
	}
}
