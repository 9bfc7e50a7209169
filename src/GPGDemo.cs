using UnityEngine;

/// <summary>
/// The leaderboard bridge: signs the local user in, then reports scores to a board or shows the
/// boards.
/// </summary>
public class GPGDemo {
	private static GPGDemo instance;

	public static GPGDemo GetInstance () {
		if (instance == null) {
			instance = new GPGDemo();
		}
		return instance;
	}

	public void OnAddScoreToLeaderBoard (string leaderboardId, int score) {
		SignIn(() => Social.ReportScore(score, leaderboardId, success => { }));
	}

	public void OnShowLeaderBoard () {
		SignIn(Social.ShowLeaderboardUI);
	}

	private void SignIn (System.Action then) {
		if (Social.localUser.authenticated) {
			then();
		} else {
			Social.localUser.Authenticate(success => {
				if (success) {
					then();
				}
			});
		}
	}
}
