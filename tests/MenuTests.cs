/*
 * Drives the menus by typing commands into the host and reading the printed screens, the named
 * texts and PlayerPrefs. The constructor only resets between tests: within one test, PlayerPrefs
 * and the other statics carry from one Play to the next. So later calls see the coins, unlock
 * flags and tutorial flag that earlier ones set. Restart drops that memory, and PlayerPrefs is
 * then read again from the file, so only what the game saved survives it.
 */
using Assets.Scripts.Audio;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void StartPlaysKeptMusicAndStartsTheServices () {
		// After two frames of waiting, the music object must still be playing and looping on the
		// GameStore screen, under its own name.
		string output = Play("wait 2", "click ShopButton");
		Assert.Contains("[flurry] session started", output);
		Assert.True(Tapdaq.AdManager.IsMoreAppsReady());
		Assert.StartsWith("== GameStore ==", LastScreen(output));
		AudioSource music = AudioPlayer.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("AudioPlayer", AudioPlayer.Instance.name);
	}

	[Fact]
	public void MainMenuButtonsGoWhereTheySay () {
		// MoreAppsButton is pressed once at the start and again after 3 frames, and the asserts
		// need both the market search link and the more-apps ad in the output. The later clicks
		// then go through privacy, scores and play in turn.
		string output = Play("click MoreAppsButton", "wait 3", "click MoreAppsButton", "click PrivacyButton", "click ScoresButton", "click PlayButton");
		Assert.Contains("[open] market://search?q=pub:VelreFen", output);
		Assert.Contains("[ad] more apps", output);
		Assert.Contains("[open] http://velrefen.com/", output);
		Assert.Contains("[leaderboards]", output);
		Assert.StartsWith("== LevelSelect ==", LastScreen(output));
		Assert.StartsWith("== GameStore ==", LastScreen(Play("click ShopButton")));
	}

	[Fact]
	public void LevelSelectBrowsesTheLevels () {
		// Each Play here starts again with PlayButton, so every screen read is the one reached
		// from the main menu by those clicks alone.
		string first = LastScreen(Play("click PlayButton"));
		// The first level shows no LeftArrow and the third no RightArrow, so browsing stops at
		// both ends.
		Assert.Contains("LevelSnapshot: bg1", first);
		Assert.DoesNotContain("LeftArrow", first);
		string second = LastScreen(Play("click PlayButton", "click RightArrow"));
		Assert.Contains("LevelSnapshot: bg2", second);
		// 750 is the price that the unlock test takes from its 800 coins.
		Assert.Contains("LevelScore: 750", second);
		Assert.Contains("LockMask: lock", second);
		Assert.Contains("UnlockButton", second);
		Assert.DoesNotContain("PlayButton", second);
		string third = LastScreen(Play("click PlayButton", "click RightArrow", "click RightArrow"));
		Assert.Contains("LevelSnapshot: bg3", third);
		Assert.Contains("LevelScore: 3000", third);
		Assert.DoesNotContain("RightArrow", third);
		Assert.StartsWith("== MainMenu ==", LastScreen(Play("click PlayButton", "click BackButton")));
	}

	[Fact]
	public void UnlockTakesThePriceAndLastsAfterARestart () {
		// Set in memory, not saved, so the game's own save decides what the Restart below reads
		// back.
		PlayerPrefs.SetInt(GameOverController.kTotalGameScore, 800);
		string screen = LastScreen(Play("click PlayButton", "click RightArrow", "click UnlockButton"));
		// 50 is 800 less the 750 price shown for level 2.
		Assert.Contains("TotalScore: 50", screen);
		Assert.Contains("PlayButton", screen);
		Assert.DoesNotContain("LockMask", screen);
		// Restart resets PlayerPrefs' cache and reads the file again, so PlayButton shows on level
		// 2 only if the unlock and its payment were saved.
		new Restart(prefsPath);
		Assert.Contains("PlayButton", LastScreen(Play("click PlayButton", "click RightArrow")));
	}

	[Fact]
	public void UnlockRules () {
		// 2999 is one short of level 3's 3000 price, so the unlock must fail, print the message
		// and leave both coins and flag unchanged.
		PlayerPrefs.SetInt(GameOverController.kTotalGameScore, 2999);
		string output = Play("click PlayButton", "click RightArrow", "click RightArrow", "click UnlockButton");
		Assert.Contains("Not enough coins!", output);
		Assert.Contains("TotalScore: 2999", LastScreen(output));
		Assert.Contains("UnlockButton", LastScreen(output));
		Assert.Equal(0, PlayerPrefs.GetInt(LevelSelectController.kUnlockedLevel3));
		// A level whose flag is already set shows no UnlockButton, and moving to it takes no
		// coins: 2999 stays.
		PlayerPrefs.SetInt(LevelSelectController.kUnlockedLevel2, 1);
		string unlocked = LastScreen(Play("click PlayButton", "click RightArrow", "click UnlockButton"));
		Assert.Contains("TotalScore: 2999", unlocked);
		Assert.DoesNotContain("UnlockButton", unlocked);
	}

	[Fact]
	public void GoToPlayShowsTheTutorialTheFirstTimeOnly () {
		// The second PlayButton is the level-select one; three NextButton clicks go through the
		// three tutorial pages and then into GamePlay.
		string output = Play("click PlayButton", "click PlayButton", "click NextButton", "click NextButton", "click NextButton");
		Assert.Contains("Page1Text:", output);
		Assert.Contains("Page2Text:", output);
		Assert.Contains("Page3Text:", output);
		Assert.StartsWith("== GamePlay ==", LastScreen(output));
		// The tutorial flag set by the first Play is still in memory, so this run goes straight to
		// GamePlay.
		string again = Play("click PlayButton", "click PlayButton");
		Assert.DoesNotContain("Page1Text:", again);
		Assert.StartsWith("== GamePlay ==", LastScreen(again));
		// Level indexes start at 0: the first level stores 0, and one RightArrow gives 1.
		Assert.Equal(0, PlayerPrefs.GetInt(LevelSelectController.kCurrentGameLevel));
		PlayerPrefs.SetInt(LevelSelectController.kUnlockedLevel2, 1);
		Assert.StartsWith("== GamePlay ==", LastScreen(Play("click PlayButton", "click RightArrow", "click PlayButton")));
		Assert.Equal(1, PlayerPrefs.GetInt(LevelSelectController.kCurrentGameLevel));
	}

	[Fact]
	public void GameOverShowsTheRunAndItsButtonsGoWhereTheySay () {
		PlayerPrefs.SetInt(LevelSelectController.kShowedGameTutorial, 1);
		PlayerPrefs.SetInt(GameOverController.kTotalGameScore, 5);
		// With the tutorial marked seen, two clicks start a ride and 500 frames with no input
		// carry it to GameOver: no tricks, score 0, perfect landing.
		string over = LastScreen(Play("click PlayButton", "click PlayButton", "wait 500"));
		Assert.StartsWith("== GameOver ==", over);
		Assert.Contains("Landing: PERFECT LANDING!", over);
		Assert.Contains("Score: SCORE: 0", over);
		Assert.Contains(" SEC AIRTIME", over);
		// 5 is the preset total plus 0 / 10 from a score of 0.
		Assert.Contains("TotalScore: 5", over);
		Assert.Equal(5, new Restart(prefsPath).Coins);
		string free = Play("click PlayButton", "click PlayButton", "wait 500", "click FreeCoinsButton", "click FreeCoinsButton");
		Assert.Contains("[ad] REWARD_AD free_coin", free);
		Assert.Contains("Video Not Available", free);
		// 105 is the 5 coins reread from the file plus one 100-coin reward: the two clicks pay
		// only once.
		Assert.Contains("TotalScore: 105", LastScreen(free));
		Assert.StartsWith("== MainMenu ==", LastScreen(Play("click PlayButton", "click PlayButton", "wait 500", "click MenuButton")));
		Assert.StartsWith("== GamePlay ==", LastScreen(Play("click PlayButton", "click PlayButton", "wait 500", "click ReplayButton")));
		Assert.StartsWith("== LevelSelect ==", LastScreen(Play("click PlayButton", "click PlayButton", "wait 500", "click LevelSelectButton")));
	}

	[Fact]
	public void StoreShowsCoinsGivesFreeCoinsOnceAndKnowsAdsRemoved () {
		PlayerPrefs.SetInt(GameOverController.kTotalGameScore, 40);
		// The first FreeCoinsButton click comes before waiting 2. The output must hold the
		// not-available message, and the final total must show a single 100 added to 40.
		string output = Play("click ShopButton", "click FreeCoinsButton", "wait 2", "click FreeCoinsButton", "click FreeCoinsButton");
		Assert.Contains("TotalScore: 40", output);
		Assert.Contains("Video not available", output);
		Assert.Contains("TotalScore: 140", LastScreen(output));
		Assert.DoesNotContain("RemoveAdsButton (disabled)", output);
		// With the remove-ads flag set, the shop's button must show disabled and its label dimmed.
		PlayerPrefs.SetInt(GameOverController.kRemoveAllAds, 1);
		string removed = LastScreen(Play("click ShopButton"));
		Assert.Contains("RemoveAdsButton (disabled)", removed);
		Assert.Contains("RemoveAdsText: REMOVE ADS (dimmed)", removed);
		Assert.StartsWith("== MainMenu ==", LastScreen(Play("click ShopButton", "click BackButton")));
	}

	/// <summary>A new run of the program: the same saved file, everything else fresh.</summary>
	internal class Restart : GameTest {
		/// <summary>
		/// Uses the given file instead of a new one. It is not disposed, so the outer test still
		/// owns the file and deletes it.
		/// </summary>
		public Restart (string savedPrefs) : base(savedPrefs) { }

		/// <summary>
		/// Read after the constructor has emptied the cache, so this is the value in the saved
		/// file.
		/// </summary>
		public int Coins { get { return PlayerPrefs.GetInt(GameOverController.kTotalGameScore); } }
	}
}
