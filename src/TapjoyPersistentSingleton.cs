/*
 * Persists across scenes and reacts to Tapjoy events. While placement content is on screen the
 * AudioPlayer is faded out, and it is faded back in on dismissal. Earned currency is added to the
 * total game score stored in PlayerPrefs, and the player is told with a native alert. A coroutine
 * started in OnEnable asks Tapjoy for the currency balance every five seconds.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Utilities.DesignPatterns.Singleton;
using System.Collections;
using TapjoyUnity;
using TheNextFlow.UnityPlugins;
using UnityEngine;

public class TapjoyPersistentSingleton : PersistentSingletonBehaviour<TapjoyPersistentSingleton> {
	private void OnEnable () {
		Tapjoy.OnEarnedCurrency += Tapjoy_OnEarnedCurrency;
		TJPlacement.OnContentShow += TJPlacement_OnContentShow;
		TJPlacement.OnContentDismiss += TJPlacement_OnContentDismiss;
		StartCoroutine (CurrencyRefresher ());
	}

	void TJPlacement_OnContentDismiss (TJPlacement placement) {
		AudioPlayer.Instance.FadeIn ();
	}

	void TJPlacement_OnContentShow (TJPlacement placement) {
		AudioPlayer.Instance.FadeOut ();
	}

	void Tapjoy_OnEarnedCurrency (string currencyName, int amount) {
		// GetInt returns 0 when the key is missing. For example, a stored 120 plus an earned 30
		// saves 150, and Save writes it to disk straight away.
		int currentGameScore = PlayerPrefs.GetInt (GameOverController.kTotalGameScore);

		currentGameScore += amount;

		PlayerPrefs.SetInt (GameOverController.kTotalGameScore, currentGameScore);
		PlayerPrefs.Save ();

		MobileNativePopups.OpenAlertDialog ("Earned!", string.Format ("You earned {0} of {1}", amount, currencyName), "OK", () => {
		});
	}

	private void OnDisable () {
		Tapjoy.OnEarnedCurrency -= Tapjoy_OnEarnedCurrency;
		TJPlacement.OnContentShow -= TJPlacement_OnContentShow;
		TJPlacement.OnContentDismiss -= TJPlacement_OnContentDismiss;
	}

	/// <summary>
	/// The loop never ends by itself; it runs until Unity stops the coroutine, for example when
	/// this object is deactivated or destroyed.
	/// </summary>
	private IEnumerator CurrencyRefresher () {
		while (true) {
			Tapjoy.GetCurrencyBalance ();
			yield return new WaitForSeconds (5);
		}
	}
}
