/*
 * Runs a debug panel whose public methods show or hide the View object, initialise AdManager, and
 * load or show interstitial, video and rewarded ads for the tag typed into InputField. It also
 * requests and shows a Tapjoy placement and asks Tapjoy for the currency balance. Tapjoy's
 * connect, placement-request and balance callbacks are subscribed in OnEnable, removed in
 * OnDisable, and only logged.
 */
using Tapdaq;
using TapjoyUnity;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour {
	[SerializeField]
	private InputField InputField;

	[SerializeField]
	private GameObject View;

	public void Init () {
		AdManager.Init ();
	}

	public void Close () {
		View.SetActive (false);
	}

	public void Show () {
		View.SetActive (true);
	}
	
	public void ShowInter () {
		// The InputField text is passed unchanged as the tag, so a Show call uses the same tag as
		// the matching Fetch call when the field is left as it is.
		AdManager.ShowInterstitial (InputField.text);
	}

	public void ShowTDDebug () {
		AdManager.LaunchMediationDebugger ();
	}

	public void ShowVideo () {
		AdManager.ShowVideo (InputField.text);
	}

	public void ShowRewarded () {
		AdManager.ShowRewardVideo (InputField.text);
	}

	public void FetchInter () {
		AdManager.LoadInterstitialWithTag (InputField.text);
	}

	public void FetchVideo () {
		AdManager.LoadVideoWithTag (InputField.text);
	}

	public void FetchRewarded () {
		AdManager.LoadRewardedVideoWithTag (InputField.text);
	}

	public void ShowTJ () {
		TJPlacement placement = TJPlacement.CreatePlacement("Free Coins");
		// The handler is attached to the static event before RequestContent is called, so a ready
		// notification cannot come before anyone is listening.
		TJPlacement.OnContentReady += TJPlacement_OnContentReady;
		placement.RequestContent ();
	}

	public void GetCurrency () {
		// Nothing is returned here; the result comes back through the balance response or failure
		// handler subscribed in OnEnable.
		Tapjoy.GetCurrencyBalance ();
	}

	// Notified when a placement request succeeds, handler receives the succeeded placement.
	void HandleOnRequestSuccessHandler (TJPlacement placement) {
		Debug.LogError ("Request Success");
	}

	void HandleOnConnectFailureHandler () {
		Debug.LogError ("CONNECT FAIL!");
	}

	void HandleOnConnectSuccessHandler () {
		Debug.LogError ("CONNECT SUCCESS!");
	}

	void TJPlacement_OnContentReady (TJPlacement placement) {
		Debug.LogError ("Content Ready!");

		placement.ShowContent ();

		// Removing the handler makes it fire once per subscription; the event is static, so
		// otherwise it would show every placement that later becomes ready.
		TJPlacement.OnContentReady -= TJPlacement_OnContentReady;
	}

	/// <summary>
	/// These subscriptions mirror the removals in OnDisable; the events are static, so handlers
	/// left attached would keep calling into a disabled panel.
	/// </summary>
	private void OnEnable () {
		Tapjoy.OnConnectSuccess += HandleOnConnectSuccessHandler;
		Tapjoy.OnConnectFailure += HandleOnConnectFailureHandler;
		TJPlacement.OnRequestSuccess += HandleOnRequestSuccessHandler;
		TJPlacement.OnRequestFailure += HandleOnRequestFailureHandler;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleOnGetCurrencyBalanceResponseHandler;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleOnGetCurrencyBalanceResponseFailureHandler;
	}
	
	void HandleOnGetCurrencyBalanceResponseFailureHandler (string errorMessage) {
		Debug.LogError ("Get Currency error: " + errorMessage);
	}
	
	void HandleOnGetCurrencyBalanceResponseHandler (string currencyName, int balance) {
		// For example, a balance of 50 of a currency named coins logs "On Get Currency: coins,
		// amount: 50".
		Debug.Log (string.Format ("On Get Currency: {0}, amount: {1}", currencyName, balance));
	}

	// Notified when a placement request fails, handler receives the failed placement and an error.
	void HandleOnRequestFailureHandler (TJPlacement placement, string error) {
		Debug.LogError ("Error! " + error);
	}

	private void OnDisable () {
		Tapjoy.OnConnectSuccess -= HandleOnConnectSuccessHandler;
		Tapjoy.OnConnectFailure -= HandleOnConnectFailureHandler;
		TJPlacement.OnRequestSuccess -= HandleOnRequestSuccessHandler;
		TJPlacement.OnRequestFailure -= HandleOnRequestFailureHandler;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleOnGetCurrencyBalanceResponseHandler;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleOnGetCurrencyBalanceResponseFailureHandler;
	}
}
