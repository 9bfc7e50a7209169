// Stand-in for Unity's Social API: a local leaderboard. The local user signs in at once,
// ReportScore keeps each board's best score and ShowLeaderboardUI prints the boards.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Social {
		static SortedDictionary<string, long> best = new SortedDictionary<string, long>();

		public static SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();

		public static void ReportScore (long score, string board, Action<bool> callback) {
			if (!best.TryGetValue(board, out long old) || score > old) {
				best[board] = score;
			}
			callback(true);
		}

		public static void ShowLeaderboardUI () {
			Console.WriteLine("[leaderboards]" + (best.Count == 0 ? " none" : ""));
			foreach (KeyValuePair<string, long> pair in best) {
				Console.WriteLine("  " + pair.Key + ": " + pair.Value);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public class LocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			callback(true);
		}
	}
}
