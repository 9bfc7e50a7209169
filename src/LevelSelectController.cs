/*
 * Level-select screen that browses level indices 0 to 2 with arrow buttons, showing each level's
 * snapshot and either a play button or a coin unlock control. Progress lives in PlayerPrefs: total
 * coins under GameOverController.kTotalGameScore, unlock flags for indices 1 and 2, the chosen
 * level, and a tutorial-seen flag. Unlocking checks and deducts coins, sets the flag and refreshes
 * the view through updateSnapshotImage. Play stores the chosen index for the gameplay scene to
 * read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using TheNextFlow.UnityPlugins;

public class LevelSelectController : MonoBehaviour {

	/// <summary>
	/// These are PlayerPrefs keys. GetInt returns 0 for a missing key, so a fresh install starts at
	/// level 0 with no tutorial seen and levels 1 and 2 locked.
	/// </summary>
	public static string kCurrentGameLevel = "CurrentGameLevel";
	public static string kShowedGameTutorial = "ShowedGameTutorial";
	public static string kUnlockedLevel2 = "UnlockedLevel2";
	public static string kUnlockedLevel3 = "UnlockedLevel3";

	public GameObject leftArrowButton;
	public GameObject rightArrowButton;
	public GameObject goToPlayButton;
	public GameObject unlockLevelButton;
	public GameObject bottomScoreboardImage;
	public GameObject lockLevelMask;
	public Image levelSnapshotImage;
	public Sprite bg1;
	public Sprite bg2;
	public Sprite bg3;
	public Text totalScoreTextLabel;
	public Text levelScoreTextLabel;

	int currentGameLevel;
	int unlockLevelCount;

	/// <summary>
	/// Unlock prices: index 1 costs 750 coins and index 2 costs 3000.
	/// </summary>
	const int coinsForLevel1 = 750;
	const int coinsForLevel2 = 3000;

	public AudioSource buttonClickSound = null;

	void Start () {
		int totalGameScore = PlayerPrefs.GetInt (GameOverController.kTotalGameScore);
		totalScoreTextLabel.text = totalGameScore.ToString ();

		currentGameLevel = PlayerPrefs.GetInt (kCurrentGameLevel);
		// The left arrow is hidden at index 0 and the right arrow at index 2.
		if (currentGameLevel == 0) {
			leftArrowButton.SetActive (false);
		}
		else if (currentGameLevel == 2) {
			rightArrowButton.SetActive (false);
		}

		unlockLevelCount = 0;

		updateSnapshotImage ();
	}

	void Update() {
		// unlockLevelCount is a frame countdown. When it drops from 1 to 0, the current level
		// unlocks without spending coins. Start sets it to 0, so nothing fires until it is made
		// positive.
		if (unlockLevelCount > 0) {
			unlockLevelCount -= 1;

			if (unlockLevelCount == 0) {
				unlockLevel (false);
			}
		}
	}

	void Exit () {
	}

	void updateSnapshotImage() {
		// Index 0 never shows the unlock controls. The mask, scoreboard and unlock button are
		// shown together, and the play button appears exactly when they are hidden.
		bool bShouldShowUnlockButton = false;

		if (currentGameLevel == 0) {
			levelSnapshotImage.sprite = bg1;
		} else if (currentGameLevel == 1) {
			levelSnapshotImage.sprite = bg2;

			bShouldShowUnlockButton = PlayerPrefs.GetInt (kUnlockedLevel2) == 0;
			levelScoreTextLabel.text = coinsForLevel1.ToString ();
		} else if (currentGameLevel == 2) {
			levelSnapshotImage.sprite = bg3;

			bShouldShowUnlockButton = PlayerPrefs.GetInt (kUnlockedLevel3) == 0;
			levelScoreTextLabel.text = coinsForLevel2.ToString ();
		}

		bottomScoreboardImage.SetActive (bShouldShowUnlockButton);
		unlockLevelButton.SetActive (bShouldShowUnlockButton);
		lockLevelMask.SetActive (bShouldShowUnlockButton);
		goToPlayButton.SetActive (!bShouldShowUnlockButton);
	}
	
	public void onClickBackButton() {
		buttonClickSound.Play ();

		Exit ();
		SceneManager.LoadScene ("MainMenu");
	}

	public void onClickLeftArrowButton() {
		buttonClickSound.Play ();

		// Stepping left from index 1 re-shows the right arrow and hides the left one.
		if (currentGameLevel > 0) {
			currentGameLevel -= 1;

			if (currentGameLevel < 2) {
				rightArrowButton.SetActive (true);

				if (currentGameLevel == 0) {
					leftArrowButton.SetActive (false);
				}
			}
			updateSnapshotImage ();
		}

	}

	public void onClickRightArrowButton() {
		buttonClickSound.Play ();

		if (currentGameLevel < 2) {
			currentGameLevel += 1;

			if (currentGameLevel > 0) {
				leftArrowButton.SetActive (true);

				if (currentGameLevel == 2) {
					rightArrowButton.SetActive (false);
				}
			}
			updateSnapshotImage ();
		}
	}

	public void onClickUnlockButton() {
		buttonClickSound.Play ();

		bool bIsLocked = false;
		string levelKey = null;
		if (currentGameLevel == 1) {
			levelKey = kUnlockedLevel2;
		} else if (currentGameLevel == 2) {
			levelKey = kUnlockedLevel3;
		}

		// Only indices 1 and 2 have keys, so index 0 never counts as locked.
		if (levelKey != null) {
			bIsLocked = PlayerPrefs.GetInt (levelKey) == 0;
		}
		

		if (bIsLocked) {
			int levelCoin = 0;

			if (currentGameLevel == 1) {
				levelCoin = coinsForLevel1;
			} else if (currentGameLevel == 2) {
				levelCoin = coinsForLevel2;
			}

			int totalCoin = PlayerPrefs.GetInt (GameOverController.kTotalGameScore);
			// With 2000 coins, index 1 (750) unlocks, while index 2 (3000) shows the alert
			// instead.
			if (totalCoin >= levelCoin) {
				unlockLevel (true);
			}
			else {
				MobileNativePopups.OpenAlertDialog ("Oops", "Not enough coins! Earn coins by landing tricks in the game.", "Got it", () => {

				});	
			}
		}
	}

	public void onClickGoToPlayButton() {
		buttonClickSound.Play ();

		Exit ();

		// The first play goes through the tutorial scene and sets the flag, so later plays load
		// gameplay directly.
		bool showedGameTutorial = PlayerPrefs.GetInt (kShowedGameTutorial) == 1;
		if (showedGameTutorial) {
			SceneManager.LoadScene ("GamePlay");
		} else {
			PlayerPrefs.SetInt (kShowedGameTutorial, 1);
			SceneManager.LoadScene ("GameTutor");
		}

		// A non-async scene load finishes at the end of the frame, so these writes still run.
		// LeftControlStick reads this index in Start to pick its flip speed.
		PlayerPrefs.SetInt (kCurrentGameLevel, currentGameLevel);
		PlayerPrefs.Save ();
	}
		
	void unlockLevel(bool bIsCoin) {
		string levelKey = null;
		if (currentGameLevel == 1) {
			levelKey = kUnlockedLevel2;
		} else if (currentGameLevel == 2) {
			levelKey = kUnlockedLevel3;
		}

		// The coin path deducts the price: for example, 2000 − 750 leaves 1250, which is saved and
		// shown.
		if (bIsCoin) {
			int levelCoin = 0;

			if (currentGameLevel == 1) {
				levelCoin = coinsForLevel1;
			} else if (currentGameLevel == 2) {
				levelCoin = coinsForLevel2;
			}

			int totalCoin = PlayerPrefs.GetInt (GameOverController.kTotalGameScore);
			totalCoin = totalCoin - levelCoin;
			PlayerPrefs.SetInt (GameOverController.kTotalGameScore, totalCoin);
			totalScoreTextLabel.text = totalCoin.ToString ();
		}

		PlayerPrefs.SetInt (levelKey, 1);
		PlayerPrefs.Save ();

		updateSnapshotImage ();
	}
}
