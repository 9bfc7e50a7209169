/*
 * Runs the main menu. On the first Start in the process it initializes Tapdaq ads, links ad
 * display and close events to fading the music, polls for the more-apps unit and decides whether
 * an opening interstitial is due. Every Start also begins an analytics session and checks
 * notification permission. While the menu is enabled, it requests the main-menu interstitial once
 * the ad config loads and shows it a single time when available. Buttons play a click sound, then
 * switch scenes or open outside pages.
 */
using Analytics;
using Assets.Scripts.Audio;
using Assets.Scripts.Notifications;
using Assets.Scripts.Utilities.DesignPatterns.Singleton;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainMenuController : MonoBehaviour {

	/// <summary>
	/// This flag is static, so it survives scene reloads: returning to the menu neither repeats
	/// initialization nor queues another opening ad.
	/// </summary>
	private static bool bIsFirstLaunch = true;

	public static string kInterstitialMainMenuTag = "main_menu";
	public static string kInterstitialGameOverTag = "game_over";
	public static string kRewardedTag = "free_coin";

	public static MainMenuController instance = null;
	
	public AudioSource buttonClickSound;
	public Texture2D appIcon;

	bool bIsNeedShowFirstAd = false;
	string postMessage = "This is awesome... Stickman Big Air Skateboarding!";

	// Use this for initialization
	void Awake() {
		instance = this;
	}

	void Start () {
		if (bIsFirstLaunch)
		{
			bIsFirstLaunch = false;

			Debug.Log ("bIsFirstLaunch");
			// Init Tapdaq
			Tapdaq.AdManager.Init();

			// Subscribe to custom callbacks here if required
			Tapdaq.TDCallbacks.AdDidDisplay += TDCallbacks_AdDidDisplay;
			Tapdaq.TDCallbacks.AdClosed += TDCallbacks_AdClosed;

			// Load More Apps
			StartCoroutine(MoreAppsLoader());

			bool bIsRemoveAllAds = PlayerPrefs.GetInt (GameOverController.kRemoveAllAds) == 1;

			// The opening ad is queued only when the remove-ads flag isn't 1.
			if (bIsRemoveAllAds == false) {
				bIsNeedShowFirstAd = true;
			}
		}

		MonoSingleton<Flurry>.Instance.StartSession ("FLURRY_ANDROID_API_KEY", "FLURRY_IOS_API_KEY");

		NotificationPermissionPopup.Instance.Check();
	}

	void TDCallbacks_AdClosed (Tapdaq.TDAdEvent obj)
	{
		// Music fades out while an ad is displayed and fades back in when it closes.
		AudioPlayer.Instance.FadeIn();
	}

	void TDCallbacks_AdDidDisplay (Tapdaq.TDAdEvent obj)
	{
		AudioPlayer.Instance.FadeOut();
	}

	IEnumerator MoreAppsLoader()
	{
		while (true)
		{
			// The coroutine retries every 2 seconds until more-apps is ready, then ends.
			if (!Tapdaq.AdManager.IsMoreAppsReady())
			{
				Tapdaq.AdManager.LoadMoreApps();
				yield return new WaitForSeconds(2f);
			}
			else
			{
				break;
			}
		}
	}

	#region Non-ESSENTIAL FOR TAPDAQ - May omit
	// Only used for a convenient way to load Tapdaq interstitials on load
	// Subscribe to SDK delegates
	void OnEnable()
	{
		// Subscribing on enable and unsubscribing on disable keeps the static events from calling
		// a menu that is disabled or gone.
		Tapdaq.TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;

		Tapdaq.TDCallbacks.AdAvailable += OnAdAvailable;
	}

	// Unsubscribe
	void OnDisable()
	{
		Tapdaq.TDCallbacks.TapdaqConfigLoaded -= OnTapdaqConfigLoaded;

		Tapdaq.TDCallbacks.AdAvailable -= OnAdAvailable;
	}

	void OnTapdaqConfigLoaded()
	{
		Tapdaq.AdManager.LoadInterstitialWithTag(kInterstitialMainMenuTag);
	}

	void OnAdAvailable(Tapdaq.TDAdEvent e)
	{
		// The flag is cleared before showing, so later availability events for the same tag are
		// ignored.
		if (bIsNeedShowFirstAd == true) {
			if (e.adType == "INTERSTITIAL" && e.tag == kInterstitialMainMenuTag) {
				bIsNeedShowFirstAd = false;
				Tapdaq.AdManager.ShowInterstitial(kInterstitialMainMenuTag);
			}
		}
	}
	#endregion

	// Update is called once per frame
	void Update () {
	}

	public void onClickPlayButton() {
		buttonClickSound.Play ();
		SceneManager.LoadScene ("LevelSelect");
	}

	public void onClickShopButton() {
		buttonClickSound.Play ();
		SceneManager.LoadScene ("GameStore");
	}

	public void onClickScoresButton() {
		buttonClickSound.Play ();
		GPGDemo.GetInstance().OnShowLeaderBoard();
	}

	void ShowStoreMoreApps()
	{
		Application.OpenURL("market://search?q=pub:VelreFen"); 
	}

	public void onClickMoreAppsButton() {
		buttonClickSound.Play ();

		// If more-apps isn't ready, the store search page opens instead.
		if (Tapdaq.AdManager.IsMoreAppsReady())
			Tapdaq.AdManager.ShowMoreApps();
		else
            ShowStoreMoreApps();
    }

    public void onClickPrivacyButton () {
		buttonClickSound.Play ();

		Application.OpenURL("http://velrefen.com/wp-content/uploads/2017/02/mobile-privacy-policy-ad-sponsored-apps-february-05-2017-1.pdf");
	}
}
