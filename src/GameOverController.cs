/*
 * Builds the result screen after a run and handles its buttons. Start fills the labels from the
 * stickman's static run results and the control stick's angles. That same step adds the run to the
 * saved coin total and posts the score to the level's leaderboard. Start then preloads ads, shows
 * the saved level's background, and counts game overs to decide when to show an interstitial or a
 * review prompt. Coin totals live under the kTotalGameScore PlayerPrefs key, which the store
 * screen also reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TheNextFlow.UnityPlugins;

using Tapdaq;

public class GameOverController : MonoBehaviour {

    /// <summary>
    /// These are PlayerPrefs keys shared across screens; the store reads the coin total and the ads
    /// flag through these same names.
    /// </summary>
    public static string kTotalGameScore = "TotalGameScore";
    public static string kRemoveAllAds = "RemoveAllAds";
    public static string kReviewedOnStore = "ReviewedOnStore";
	public static string kAppStoreUrl = "https://itunes.apple.com/us/app/stickman-big-air-skateboarding/idYOUR_APP_STORE_ID?ls=1&mt=8";
	public static string kGoogleStoreUrl = "https://play.google.com/store/apps/details?id=com.velrefen.StickmanBigAirSkateboarding";

    public GameObject level1Background;
    public GameObject level2Background;
    public GameObject level3Background;

    public Text scoreTextLabel;
    public Text flipTextLabel;
    public Text landingTextLabel;
    public Text airTimeTextLabel;
    public Text totalScoreTextLabel;
    private int currentGameLevel;

    bool bIsUnlockLevelDialog;

	private const string FRONTSIDE = "FRONTSIDE";
	private const string BACKSIDE = "BACKSIDE";

	private const string FRONTFLIP = "FRONTFLIP";
	private const string BACKFLIP = "BACKFLIP";
    private const string DOUBLE_FRONTFLIP = "DOUBLE FRONTFLIP";
    private const string DOUBLE_BACKFLIP = "DOUBLE BACKFLIP";

    private const string KICKFLIP = "KICKFLIP";
	private const string HEELFLIP = "HEELFLIP";
	private const string SHOVIT = "SHOVIT";
	private const string SHOVIT360 = "360 SHOVIT";
	private const string JUMPOLLIE = "JUMP OLLIE";
	private const string NOJUMP = "NO JUMP";

	private const string SKETCHY_LANDING = "SKETCHY LANDING";
	private const string PERFECT_LANDING = "PERFECT LANDING!";
	private const string FALL_LANDING = "BAIL";

    public AudioSource buttonClickSound;

    /// <summary>
    /// Static, so the count survives scene reloads for the life of the app and drives the
    /// every-third and every-fifth checks below.
    /// </summary>
    static int gameOverCount = 0;

    bool bIsShownInterstitialAd;
	// Use this for initialization
	void Start () {
		SetPlayResultLabels();


        // Each ad is requested only when it is not already ready, so a cached one is kept.
        if (!AdManager.IsInterstitialReadyWithTag(MainMenuController.kInterstitialGameOverTag))
        {
            AdManager.LoadInterstitialWithTag(MainMenuController.kInterstitialGameOverTag);
        }

        if (!AdManager.IsRewardedVideoReadyWithTag(MainMenuController.kRewardedTag))
        {
            AdManager.LoadRewardedVideoWithTag(MainMenuController.kRewardedTag);
        }

        currentGameLevel = PlayerPrefs.GetInt(LevelSelectController.kCurrentGameLevel);
        level1Background.SetActive(false);
        level2Background.SetActive(false);
        level3Background.SetActive(false);
        // All backgrounds are hidden first, then the one for level index 0, 1 or 2 is shown; any
        // other index leaves none visible.
        if (currentGameLevel == 0) {
            level1Background.SetActive(true);
        } else if (currentGameLevel == 1) {
            level2Background.SetActive(true);
        } else if (currentGameLevel == 2) {
            level3Background.SetActive(true);
        }


        gameOverCount++;
        
        
        // True when the remove-ads flag is 1, in which case the interstitial below is skipped.
        bool bIsShowAds = (PlayerPrefs.GetInt(GameOverController.kRemoveAllAds) == 1) ? true : false;
        
        // With ads allowed, every third game over (the third, sixth, ninth and so on) shows an
        // interstitial, at most once per screen instance.
        if (!bIsShowAds && gameOverCount % 3 == 0 && !bIsShownInterstitialAd)
        {
            // Subscribed before showing; the handler unsubscribes itself, or OnDestroy does when
            // no ad showed, so handlers don't pile up.
            TDCallbacks.AdWillDisplay += TDCallbacks_AdWillDisplay;
            AdManager.ShowInterstitial(MainMenuController.kInterstitialGameOverTag);
        }

        bIsUnlockLevelDialog = false;
        
        
        // The review offer appears only on level index 1, only on every fifth game over, and only
        // until a review has been recorded.
        if (currentGameLevel == 1 && gameOverCount % 5 == 0 && PlayerPrefs.GetInt(kReviewedOnStore) == 0) {
            openReviewToGetFreeCoins();
        }
	}

    /// <summary>
    /// Runs when the ad SDK reports an ad about to display; setting the flag and unsubscribing
    /// keeps one display from being handled twice.
    /// </summary>
    private void TDCallbacks_AdWillDisplay(TDAdEvent obj)
    {
        bIsShownInterstitialAd = true;
        TDCallbacks.AdWillDisplay -= TDCallbacks_AdWillDisplay;
    }

    void OnDestroy () {
        TDCallbacks.AdWillDisplay -= TDCallbacks_AdWillDisplay;
    }

    // Update is called once per frame
    void Update () {

	}

	void Exit() {
	}

	/// <summary>
	/// Writes the trick, landing and air-time labels, computes the run's score, and adds a tenth of
	/// it to the saved coin total. It reads static state left by the stickman controller and the
	/// control stick.
	/// </summary>
	private void SetPlayResultLabels() {
        bool bIsTrick = false;
        string flipResultName = string.Empty;
        // Assumes the four board tricks are the AnimationType values from ShoveIt360 through
        // KickFlip.
        if (StickmanController.jumpFlipType >= StickmanController.AnimationType.ShoveIt360 
        && StickmanController.jumpFlipType <= StickmanController.AnimationType.KickFlip) {
            bIsTrick = true;
            if (StickmanController.jumpFlipType == StickmanController.AnimationType.ShoveIt360) {
                flipResultName = SHOVIT360;
            } else if (StickmanController.jumpFlipType == StickmanController.AnimationType.ShoveIt) {
                flipResultName = SHOVIT;
            } else if (StickmanController.jumpFlipType == StickmanController.AnimationType.HeelFlip) {
                flipResultName = HEELFLIP;
            } else if (StickmanController.jumpFlipType == StickmanController.AnimationType.KickFlip) {
                flipResultName = KICKFLIP;
            } 
        }

        int playSpinAngle = Mathf.Abs(LeftControlStick.playSpinAngle);
        int playFlipAngle = Mathf.Abs(LeftControlStick.playFlipAngle);

        // Rounds the spin to the nearest multiple of 180 through integer division: 80 gives 0, 250
        // gives 180 and 280 gives 360.
        int spinCount = 180 * ((playSpinAngle + 90) / 180);

        if (spinCount > 0 || playFlipAngle > 0) {
            string flipType = string.Empty;

            // A spin takes priority over a flip in the label. For example, a kickflip with a
            // positive 360 spin reads "KICKFLIP  BACKSIDE 360", while a negative spin angle reads
            // FRONTSIDE.
            if (spinCount > 0) {
                if (LeftControlStick.playSpinAngle < 0) {
                    flipType = FRONTSIDE;
                } else {
                    flipType = BACKSIDE;
                }
                flipTextLabel.text = flipResultName + "  " + flipType + " " + spinCount;
            } else {
                if (LeftControlStick.playFlipAngle > 0) {
                    // Anything past 360 degrees, say 400, is named a double flip.
                    if (playFlipAngle > 360) {
                        flipType = DOUBLE_FRONTFLIP;
                    } else {
                        flipType = FRONTFLIP;
                    }
                } else {
                    if (playFlipAngle > 360) {
                        flipType = DOUBLE_BACKFLIP;
                    } else {
                        flipType = BACKFLIP;
                    }
                }
                flipTextLabel.text = flipResultName + "  " + flipType;
            }
        } else {
            flipTextLabel.text = flipResultName;
        }

        // Left null for results other than the three handled, so the label keeps whatever text it
        // already had.
        string landingResultStr = null;
        switch (StickmanController.gamePlayResult) {
            case StickmanController.GamePlayResult.FailLanding:
                landingResultStr = FALL_LANDING;
                break;
            case StickmanController.GamePlayResult.SketchyLanding:
                landingResultStr = SKETCHY_LANDING;
                break;
            case StickmanController.GamePlayResult.PerfectLanding:
                landingResultStr = PERFECT_LANDING;
                break;
            default: 
                break;
        }
        if (landingResultStr != null) {
            landingTextLabel.text = landingResultStr;
        }
        
        // F2 keeps two decimals, so 1.5 seconds shows as "1.50 SEC AIRTIME".
        airTimeTextLabel.text = StickmanController.totalAirTime.ToString("F2") + " SEC AIRTIME";


        // Worked example: a trick gives 100, a 360 spin adds 2×50, and a 400 flip adds 1×100 by
        // integer division, making 300. Then 1.5 s of air gives 450, a perfect landing doubles it
        // to 900, and a bail zeroes it.
        int scoreValue = 0;
  
        // A jump ollie earns 50 and is checked first; only otherwise does a board trick earn 100.
        if (StickmanController.bIsJumpOllie) {
            scoreValue += 50;
        } else if (bIsTrick) {
            scoreValue += 100;
        }

        if (spinCount > 0) {
            scoreValue += (spinCount / 180) * 50;			
        }
        if (playFlipAngle > 0) {
            scoreValue += (playFlipAngle / 360) * 100;
        }
            
        // Truncated after scaling, so zero air time yields a zero score regardless of tricks.
        scoreValue = (int)(scoreValue * StickmanController.totalAirTime); 

        if (StickmanController.gamePlayResult == StickmanController.GamePlayResult.PerfectLanding) {
            scoreValue = scoreValue * 2;
        } else if (StickmanController.gamePlayResult == StickmanController.GamePlayResult.FailLanding) {
            scoreValue = 0;
        }
            
        scoreTextLabel.text = "SCORE: " + scoreValue;



        currentGameLevel = PlayerPrefs.GetInt(LevelSelectController.kCurrentGameLevel);
        string strLeaderBoardId = null;
        // Only level indices 0 to 2 have a leaderboard; any other index skips posting.
        if (currentGameLevel == 0) {
            strLeaderBoardId = "YOUR_LEADERBOARD_ID_LEVEL_1";
        } else if (currentGameLevel == 1) {
            strLeaderBoardId = "YOUR_LEADERBOARD_ID_LEVEL_2";
        } else if (currentGameLevel == 2) {
            strLeaderBoardId = "YOUR_LEADERBOARD_ID_LEVEL_3";
        }
        if (strLeaderBoardId != null) {
            GPGDemo.GetInstance().OnAddScoreToLeaderBoard(strLeaderBoardId, scoreValue);
        }

        int totalGameScore = PlayerPrefs.GetInt(kTotalGameScore);
        // Coins grow by a tenth of the score with truncation, so 905 adds 90, and a bail adds
        // nothing.
        totalGameScore += scoreValue / 10;
        PlayerPrefs.SetInt(kTotalGameScore, totalGameScore);
        PlayerPrefs.Save();

        totalScoreTextLabel.text = totalGameScore.ToString();
    }

    private void addFreeCoins(int freeCoins) {
        int totalGameScore = PlayerPrefs.GetInt(kTotalGameScore);
        totalGameScore += freeCoins;
        PlayerPrefs.SetInt(kTotalGameScore, totalGameScore);
        PlayerPrefs.Save();

        totalScoreTextLabel.text = totalGameScore.ToString();
    }

    public void onClickFreeCoinsButton() {
        buttonClickSound.Play();

        // The 100 coins are credited as soon as a rewarded video is ready, in the same call that
        // shows it. Otherwise an alert with an empty handler is raised.
        if (AdManager.IsRewardedVideoReadyWithTag(MainMenuController.kRewardedTag))
        {
            addFreeCoins(100);
            AdManager.ShowRewardVideo(MainMenuController.kRewardedTag);
        }
        else
        { 
            var title = "Oops!";
             var message = "Video Not Available. Try again later";
             var buttonTxt = "Got it";

            MobileNativePopups.OpenAlertDialog(title, message, buttonTxt, () =>
			{
			});
        }
    }

    public void openReviewToGetFreeCoins() {
        bIsUnlockLevelDialog = true;

        var title = "Rate us?";
        var message = "Leave a review and get 200 free coins!";

        var yesButtonText = "Yeah!";
        var noButtonText = "No, thanks";
        // Only the yes button leads to OnRewardedReview. Declining runs an empty callback, so the
        // offer comes back on a later qualifying game over.
        MobileNativePopups.OpenAlertDialog(title, message, yesButtonText, noButtonText, OnRewardedReview, () =>
        {
        });
    }

    /// <summary>
    /// Grants 200 coins, records the review flag so the offer stops appearing, then opens the store
    /// page.
    /// </summary>
    void OnRewardedReview() {
        addFreeCoins(200);

        PlayerPrefs.SetInt(kReviewedOnStore, 1);
        PlayerPrefs.Save();
        Application.OpenURL(kAppStoreUrl);
    }

    public void onClickMenuButton() {
        buttonClickSound.Play();

        // Exit has an empty body, so this plays the click and loads the main menu.
        Exit();

        SceneManager.LoadScene("MainMenu");
    }

    public void onClickReplayButton() {
        buttonClickSound.Play();

        Exit();

        SceneManager.LoadScene("GamePlay");
    }

    public void GoToLevelSelect()
    {
        // Goes through onClickMenuButton, which plays the click and requests the main menu load
        // before this level select load.
        onClickMenuButton();

        SceneManager.LoadScene("LevelSelect");
    }

}
