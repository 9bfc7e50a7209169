/*
 * Runs the coin store screen. Start shows the saved coin total, greys out the remove-ads button
 * once that purchase is recorded, preloads a rewarded video and hides the restore button. The
 * free-coins button shows the video and credits 100 coins under the same key the result screen
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using TheNextFlow.UnityPlugins;

using Tapdaq;

public class GameStoreController : MonoBehaviour {
    public Button removeAdsButton;
    public GameObject restorePurchaseButton;

    public Text removeAdsTextLabel;
    public Text removeAdsPriceLabel;

    public Text totalScoreTextLabel;

    public AudioSource buttonClickSound;

    /// <summary>
    /// Set in Awake to the current store screen and replaced each time one loads.
    /// </summary>
    public static GameStoreController instance;

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
        updateGameScore();
        updateRemoveAdsButton();

        if (!AdManager.IsRewardedVideoReadyWithTag(MainMenuController.kRewardedTag))
        {
            AdManager.LoadRewardedVideoWithTag(MainMenuController.kRewardedTag);
        }
    
        restorePurchaseButton.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    
    public void onClickBackButton() {
        buttonClickSound.Play();
        SceneManager.LoadScene("MainMenu");
    }

    public void updateGameScore() {
        int totalGameScore = PlayerPrefs.GetInt(GameOverController.kTotalGameScore);
        totalScoreTextLabel.text = totalGameScore.ToString();
    }

    public void updateRemoveAdsButton() {

        // True when the remove-ads flag is 1. The button is then made non-interactive and its
        // labels dimmed to half opacity; any other value leaves them as set in the scene.
        bool bIsShowAds = (PlayerPrefs.GetInt(GameOverController.kRemoveAllAds) == 1) ? true : false;

        if (bIsShowAds) {
            removeAdsButton.interactable = false;
            removeAdsTextLabel.GetComponent<CanvasRenderer>().SetAlpha(0.5f);
            removeAdsPriceLabel.GetComponent<CanvasRenderer>().SetAlpha(0.5f);
            
        }
    }

    public void playClickSound() {
        buttonClickSound.Play();
    }


    public void onClickFreeCoins() {
        // Coins are added in the same call that requests the video. With none ready, a
        // dismiss-only alert is shown and nothing is credited.
        if (AdManager.IsRewardedVideoReadyWithTag(MainMenuController.kRewardedTag)) {
            AdManager.ShowRewardVideo(MainMenuController.kRewardedTag);
            int totalGameScore = PlayerPrefs.GetInt(GameOverController.kTotalGameScore);
            totalGameScore += 100;
            PlayerPrefs.SetInt(GameOverController.kTotalGameScore, totalGameScore);
            PlayerPrefs.Save();

            totalScoreTextLabel.text = totalGameScore.ToString();
        } else {
            var title = "Oops";
             var message = "Video not available. Try again later";
             var buttonTxt = "Got it";

            MobileNativePopups.OpenAlertDialog(title, message, buttonTxt, () =>
			{
			});
        }
    }
}
