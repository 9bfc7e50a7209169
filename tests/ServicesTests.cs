using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest {
	/// <summary>
	/// Two of these reach the ride: the main menu's PlayButton, then level select's.
	/// </summary>
	const string Play1 = "click PlayButton";
	static float Music { get { return AudioPlayer.Instance.GetComponent<AudioSource>().volume; } }
	static int Coins { get { return PlayerPrefs.GetInt(GameOverController.kTotalGameScore); } }

	static int Count (string output, string text) {
		// Regex.Escape is needed because the searched texts hold '[' and '?', which a pattern
		// would treat as syntax.
		return Regex.Matches(output, Regex.Escape(text)).Count;
	}

	[Fact]
	public void TheFirstMainMenuShowsItsInterstitialWithTheMusicFaded () {
		// The first main-menu visit must print its interstitial within 3 frames with the music
		// faded, and 60 more frames must bring it back to full.
		Assert.Contains("[ad] INTERSTITIAL main_menu", Play("wait 3"));
		Assert.True(Music < 1);
		Engine.RunFrames(60);
		Assert.Equal(1f, Music);
	}

	[Fact]
	public void NoMainMenuInterstitialWithAdsRemoved () {
		PlayerPrefs.SetInt(GameOverController.kRemoveAllAds, 1);
		Assert.DoesNotContain("[ad] INTERSTITIAL", Play("wait 10"));
	}

	[Fact]
	public void EveryThirdGameOverShowsItsInterstitialUnlessAdsAreRemoved () {
		PlayerPrefs.SetInt(LevelSelectController.kShowedGameTutorial, 1);
		// Three runs, each given 300 frames to reach GameOver. The one interstitial must come
		// after the last GameOver load, so it belongs to the third.
		string[] threeRuns = { Play1, Play1, "wait 300", "click ReplayButton", "wait 300", "click ReplayButton", "wait 300" };
		string output = Play(threeRuns);
		Assert.Equal(1, Count(output, "[ad] INTERSTITIAL game_over"));
		Assert.True(output.IndexOf("[ad] INTERSTITIAL game_over") > output.LastIndexOf("scene loaded: GameOver"));
		PlayerPrefs.SetInt(GameOverController.kRemoveAllAds, 1);
		Assert.Equal(0, Count(Play(threeRuns), "[ad] INTERSTITIAL game_over"));
	}

	[Fact]
	public void EveryFifthGameOverOnTheSecondLevelAsksForAReviewUntilGiven () {
		PlayerPrefs.SetInt(LevelSelectController.kShowedGameTutorial, 1);
		PlayerPrefs.SetInt(LevelSelectController.kCurrentGameLevel, 1);
		PlayerPrefs.SetInt(LevelSelectController.kUnlockedLevel2, 1);
		// Five runs on level index 1. A trailing input line answers the prompt: 2 declines, 1
		// accepts. Append gives a new sequence and leaves runs unchanged.
		string[] runs = { Play1, Play1, "wait 300", "click ReplayButton", "wait 300", "click ReplayButton", "wait 300", "click ReplayButton", "wait 300", "click ReplayButton", "wait 300" };
		Assert.Equal(1, Count(Play(runs.Append("2").ToArray()), "Rate us?"));
		Assert.Equal(0, Coins);
		string yes = Play(runs.Append("1").ToArray());
		Assert.Equal(1, Count(yes, "Rate us?"));
		// Accepting pays 200 coins and opens the store page; after that, five more game-overs ask
		// no more.
		Assert.Equal(200, Coins);
		Assert.Contains("[open] https://itunes.apple.com/", yes);
		Assert.Equal(0, Count(Play(runs), "Rate us?"));
	}

	[Fact]
	public void TheOfferwallShowsWithTheMusicFadedAndPaysEarnedCoinsOnce () {
		string output = Play("click ShopButton", "click OfferwallButton");
		Assert.Contains("[offerwall] Free Coins", output);
		Assert.Contains("[tapjoy] scene unloaded: MainMenu (0)", output);
		Assert.Contains("[tapjoy] scene loaded: GameStore (3)", output);
		Assert.True(Music < 1);
		string earned = Printed(() => {
			// Credits 30 and gives 600 frames: the alert must show once, pay 30 once and restore
			// the music.
			TapjoyUnity.OfferServer.Credit(30);
			Engine.RunFrames(600);
		});
		Assert.Equal(1, Count(earned, "[alert] Earned! You earned 30 of Coins"));
		Assert.Equal(30, Coins);
		Assert.Equal(1f, Music);
		TapJoyOfferwallButton button = GameObject.Find("OfferwallButton").GetComponent<TapJoyOfferwallButton>();
		// Two calls in a row open the offerwall only once.
		Assert.Equal(1, Count(Printed(() => { button.ShowOfferwall(); button.ShowOfferwall(); Engine.RunFrames(2); }), "[offerwall] Free Coins"));
	}

	[Fact]
	public void TheOfferwallNeedsTapjoyConnected () {
		// Loading GameStore directly skips the main menu, and then the offerwall must report that
		// it is not ready.
		LoadScene("GameStore");
		string output = Printed(GameObject.Find("OfferwallButton").GetComponent<TapJoyOfferwallButton>().ShowOfferwall);
		Assert.Contains("Offerwall is not ready", output);
		Assert.DoesNotContain("[offerwall]", output);
	}

	[Fact]
	public void APushShowsARewardPanelFromThePrefabAndPays () {
		Assert.Contains("Amount: +25 COINS", LastScreen(Play("click ShopButton", "push 25")));
		// The push reward is saved, since a Restart reads 25 back from the file; the later push of
		// 5 brings it to 30.
		Assert.Equal(25, new MenuTests.Restart(prefsPath).Coins);
		Assert.DoesNotContain("Amount:", LastScreen(Play("push 5", "click CloseButton", "wait 20")));
		Assert.Equal(30, Coins);
	}

	[Fact]
	public void ThePermissionPopupCountsDownItsMainMenus () {
		// NotNowButton hides the popup for the next main menu; NeverButton must hide it with no
		// inactive-object error.
		Assert.Contains("YesButton", Play("click NotNowButton"));
		Assert.DoesNotContain("YesButton", Play());
		string never = Play("click NeverButton");
		Assert.Contains("YesButton", never);
		Assert.DoesNotContain("no active object", never);
		Assert.DoesNotContain("YesButton", Play());
		// Setting the key to 1 makes the popup show. YesButton registers for push and stores
		// 10000.
		PlayerPrefs.SetInt("toNotifPopup", 1);
		Assert.Contains("[push] registered for push notifications", Play("click YesButton"));
		Assert.Equal(10000, PlayerPrefs.GetInt("toNotifPopup"));
	}

	[Fact]
	public void TheStoreOffersItsProductsAndTheBillingStandInDeclinesThem () {
		string output = Play("click ShopButton", "click CoinPacksButton", "click Buy250Button", "click Buy1000Button", "click Buy2500Button", "click Buy5000Button", "click SubscriptionButton", "click RemoveAdsButton");
		// Every product, coin packs included, must fail as declined and leave the coins at 0.
		foreach (string id in new[] { "250coins", "1000coins", "2500coins", "5000coins", "subscription", "removeAds" }) {
			Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + id + "', PurchaseFailureReason: PaymentDeclined", output);
		}
		Assert.Equal(0, Coins);
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Printed(Object.FindObjectOfType<Purchaser>().RestorePurchases));
	}

	[Theory]
	[InlineData("250coins", 250, false)]
	[InlineData("1000coins", 1000, false)]
	[InlineData("2500coins", 2500, false)]
	[InlineData("5000coins", 5000, false)]
	[InlineData("removeAds", 0, true)]
	[InlineData("subscription", 0, false)]
	[InlineData("unknown", 0, false)]
	public void APaidPurchaseDeliversItsProduct (string id, int coins, bool adsRemoved) {
		LoadScene("GameStore");
		// Passes a product straight to ProcessPurchase. Coin packs add their amount and removeAds
		// sets the flag and disables the button; subscription and unknown ids change nothing.
		Object.FindObjectOfType<Purchaser>().ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id, ProductType.Consumable), true)));
		Assert.Equal(coins.ToString(), TextOf("TotalScore"));
		Assert.Equal(!adsRemoved, GameObject.Find("RemoveAdsButton").GetComponent<Button>().interactable);
		Assert.Equal(adsRemoved ? 1 : 0, PlayerPrefs.GetInt(GameOverController.kRemoveAllAds));
	}

	[Fact]
	public void EachGameOverPostsToItsLevelsBoardAndScoresShowsTheBest () {
		PlayerPrefs.SetInt(LevelSelectController.kShowedGameTutorial, 1);
		string output = Play(Play1, Play1, "down 900 150", "up", "wait 600", "click ReplayButton", "wait 300", "click MenuButton", "click ScoresButton");
		// The first non-zero SCORE printed is the ollie run's, since the pattern rules out a
		// leading zero. The board must show it and not the later run's 0.
		string best = Regex.Match(output, "SCORE: ([1-9][0-9]*)").Groups[1].Value;
		Assert.Contains("SCORE: 0", output);
		Assert.Contains("YOUR_LEADERBOARD_ID_LEVEL_1: " + best, output);
		Assert.DoesNotContain("LEVEL_2", output);
	}

	[Fact]
	public void TheDebugPanelOpensOnTheThirdClickAndDrivesTheSdks () {
		// Two clicks leave the panel shut; one more click outside Play opens it, so the count
		// carries across.
		Play("click DebugButton", "click DebugButton");
		Assert.Null(GameObject.Find("InitButton"));
		Engine.PointerClick(GameObject.Find("DebugButton"));
		Assert.NotNull(GameObject.Find("InitButton"));

		string output = Play("click DebugButton", "click DebugButton", "click DebugButton", "type TagField test",
			"click FetchInterButton", "click ShowInterButton", "click FetchVideoButton", "click ShowVideoButton",
			"click FetchRewardedButton", "click ShowRewardedButton", "click DebuggerButton", "click ShowTJButton", "wait 2",
			"click GetCurrencyButton", "wait 2", "click CloseButton");
		foreach (string answer in new[] { "[ad] INTERSTITIAL test", "[ad] VIDEO test", "[ad] REWARD_AD test", "[ad] mediation debugger", "[error] Content Ready!", "[offerwall] Free Coins", "[log] On Get Currency: Coins, amount: 0" }) {
			Assert.Contains(answer, output);
		}
		// CloseButton must remove the panel from the last screen.
		Assert.DoesNotContain("InitButton", LastScreen(output));
	}

	[Fact]
	public void ViewsFadeAndSwitch () {
		Play("wait 1");
		CanvasGroup permission = GameObject.Find("PermissionView").GetComponent<CanvasGroup>();
		// One frame in, the permission view is still fading in; 15 more frames bring it to full.
		Assert.InRange(permission.alpha, 0.01f, 0.99f);
		Engine.RunFrames(15);
		Assert.Equal(1f, permission.alpha);
		Engine.PointerClick(GameObject.Find("NeverButton"));
		Engine.RunFrames(5);
		// After NeverButton the view fades out over several frames and is deactivated only when
		// done.
		Assert.True(permission.alpha < 1 && permission.gameObject.activeSelf);
		Engine.RunFrames(15);
		Assert.False(permission.gameObject.activeSelf);
		Assert.Contains("Buy250Button", LastScreen(Play("click ShopButton", "click CoinPacksButton")));
		// A second CoinPacksButton click hides the packs again.
		Assert.DoesNotContain("Buy250Button", LastScreen(Play("click ShopButton", "click CoinPacksButton", "click CoinPacksButton")));
	}
}
