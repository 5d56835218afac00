/*
 * Fills in the end-of-mission panel when it starts, reading rating, health, time and cash from the
 * gameplay singletons. On failure it banks only the cash picked up during the run, hides the next
 * button, places the restart and menu buttons, and shows the reason. On success it saves stars,
 * banks the cash plus a health bonus, moves the selected mission or stage forward, updates
 * unlocks, and animates the health bar draining into cash. The buttons reload the gameplay scene
 * or load the main menu. The rewarded-video handlers add 500 to the vault and refresh the label
 * through the instance held by ScreenHandlerGameplay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ChartboostSDK;

public class GameoverScreen : MonoBehaviour
{
    public Slider healthValue;
    public Text levelTimeText, cashEarnedText, gameOverText, messageText; 
    public StarsComponentHandler starHolder;

    [Header("Buttons")]
    public UITweenPosition nextButton, mainMenuButton, restartButton;
    public GameObject buttonAddMoney;

    /// <summary>
    /// Health is the health bar value captured in Start, and it is read again by ShowGameoverText.
    /// </summary>
    float health, levelTime;
    int cashEarned;

    [Header("Frames")]
    public GarageFrameProperty getMoreCashPanel;
    public GarageFrameProperty noVideoAdsPopUp;

    void Awake()
    {
        // Stars start hidden, and only the success path shows the rating.
        starHolder.DeactivateStars();
    }

    void Start()
    {
        int rating = LevelProperty.instance.ComputePlayerRating();
        health = DamageReceiver.instance.healthBar.value;
        levelTime = LevelProperty.instance.GetLevelCompleteTime;
        // The reward is indexed by 3 - rating, so rating 3 reads money[0] and rating 0 reads
        // money[3]. The array needs four entries and the rating must stay within 0 to 3.
        int levelPassMoney = LevelProperty.instance.money[3 - rating];
        // For example, 250 picked up during the run plus money[0] = 500 gives a label of 750 $.
        cashEarned = ScoreVelrinorManager.instance.moneyEarned + levelPassMoney; 
        cashEarnedText.text = string.Format("{0} $", cashEarned);
        healthValue.value = health;

        if (GameManager.instance.isGameOver)
        {
            levelTimeText.text = GameTimer.instance.timerText.text;
            if (nextButton != null)
                nextButton.gameObject.SetActive(false);
            // On failure only the run's pickups are banked, and the level-pass money is not.
            Game.AddMoneyToVault(ScoreVelrinorManager.instance.moneyEarned);
            Game.SaveGameSettings();
            // From and to are set to the same x, so the tween has no distance to move, and
            // SetTransform places the buttons at -100 and 100.
            restartButton.fromPosition.x = -100;
            restartButton.toPosition.x = -100;
            restartButton.SetTransform();
            mainMenuButton.fromPosition.x = 100;
            mainMenuButton.toPosition.x = 100;
            mainMenuButton.SetTransform();
            ShowGameoverText();
        }
        else
        {
            gameOverText.text = string.Format("Mission {0} Accomplished !", LevelsMissionManager.instance.currentMission + 1);
            levelTimeText.text = string.Format("{0}s", levelTime);
            messageText.transform.parent.gameObject.SetActive(false);
            starHolder.UpdateStars(rating);
            Game.selectedMission = LevelsMissionManager.instance.currentMission;
            Game.selectedStage = LevelsMissionManager.instance.currentStage;

            mainMenuButton.enabled = true;
            restartButton.enabled = true;
            nextButton.enabled = true;

            Game.SaveStarValue(Game.selectedStage, Game.selectedMission, rating);
            // Health bonus: a value of 0.37 adds 370 on top of cashEarned, which matches the 37
            // steps of 10 shown by AnimateSlider.
            int HealthMeterValue = (int)(healthValue.value * 1000);
            Game.AddMoneyToVault(cashEarned + HealthMeterValue);
        
            if (Game.selectedStage < 3)
            {
                // Mission 13 of stage 0 or 1 moves to mission -1 of the next stage, and the
                // increment below makes it 0. In stage 2, mission 13 stays selected.
                if (Game.selectedMission == 13 && Game.selectedStage < 2)
                {
                    Game.selectedStage++;
                    Game.selectedMission = -1;
                }
                if (Game.selectedMission < 13)
                    Game.selectedMission++;
            }
            Game.currentUnlockedMap = Mathf.Max(Game.currentUnlockedMap, Game.selectedStage);
            Game.SetMaxUnlockedMapLevels(Game.selectedStage);
            Game.currentUnlockedMission = Game.GetMaxUnlockedMapLevels(Game.selectedStage);

            // selectedMission 1 here means mission 0 of that stage was just won, which sets the
            // chase flag in stage 0 or the pursuit flag in stage 1.
            if (Game.selectedMission-1 == 0)
            {
                if (Game.selectedStage == 0)
                {
                    Game.missionChaseUnlocked = 1;
                }
                else if (Game.selectedStage == 1)
                {
                    Game.missionPursuitUnlocked = 1;
                }
            }
            Game.SaveGameSettings();
            StartCoroutine("AnimateSlider");
        }
    }

    void ShowGameoverText()
    {
        string mMessage = null;

        // The timer text "0" is checked first, then zero health, and when neither matches the
        // message stays null.
        if (levelTimeText.text == "0")
        {
            mMessage = "YOU RAN OUT OF TIME.";
            AudioManager.instance.PlayGameOverTimeUp();
        }
        else if (health == 0)
        {
            mMessage = "YOU GOT WASTED.";
            AudioManager.instance.PlayGameOverCrashSound();
        }

        messageText.text = mMessage;
        gameOverText.text = string.Format("Mission {0} Failed !", LevelsMissionManager.instance.currentMission + 1);
        messageText.transform.parent.gameObject.SetActive(true);
    }

    public void OnBackButtonPressed()
    {
        gameObject.SetActive(false);
    }

    public void ButtonRestart()
    {
        // A win that moved the selection forward is stepped back, also across a stage boundary to
        // mission 13; the last mission of the last stage stays selected.
        if (!GameManager.instance.isGameOver && Game.selectedMission != LevelsMissionManager.instance.currentMission)
        {
            if (Game.selectedStage > 0 && Game.selectedMission == 0)
            {
                Game.selectedMission = 13;
                Game.selectedStage--;
            }
            else
                Game.selectedMission--;
        }
        // Loading starts before the click sound plays.
        ScreenHandlerGameplay.instance.EnableLoadingScreen();
        Application.LoadLevel(Application.loadedLevel);
        AudioManager.instance.buttonClickSound.Play();

        Resources.UnloadUnusedAssets();
    }

    public void ButtonQuit()
    {
        ScreenHandlerGameplay.instance.EnableGameQuitScreen();
    }

    public void ButtonMainMenu()
    {
        // Right after winning the first mission of stage 0, the menu opens on stage select.
        if (Game.selectedStage == 0 && Game.selectedMission - 1 == 0)
        {
            Game.currentScreen = GameScreens.StageSelect;
        }
        ScreenHandlerGameplay.instance.EnableLoadingScreen();
        Application.LoadLevel("MainMenu");
        AudioManager.instance.buttonClickSound.Play();
    }

    public void ButtonNextLevel()
    {
        if (Game.selectedStage == 0 && Game.selectedMission - 1 == 0)
        {
            // From that same point, Next returns to the menu instead of reloading gameplay.
            ButtonMainMenu();
            Game.currentScreen = GameScreens.StageSelect;
            return;
        }
        ScreenHandlerGameplay.instance.EnableLoadingScreen();
       Application.LoadLevel(Application.loadedLevel);
        AudioManager.instance.buttonClickSound.Play();
    }

    IEnumerator AnimateSlider()
    {
        float sliderValue = healthValue.value;
        // Health 0.37 gives 37 steps of 1/37 s after a 2 s wait. Each step lowers the bar by 0.01
        // and adds 10 to the label. With zero health the step count is 0, so the loop never runs.
        int steps = (int)(sliderValue * 100);
        float duration = 1f;
        float miniSteps = duration / steps; 
        yield return new WaitForSeconds(2f);
        AudioManager.instance.cashAdditionSound.Play();
        float actualValue = steps;
        float mCash = cashEarned;

        for (int i = 0; i < steps; i++)
        {
            actualValue--;
            healthValue.value = actualValue / 100;
            mCash += 10;
            cashEarnedText.text = string.Format("{0} $", mCash);
            yield return new WaitForSeconds(miniSteps);
        }
    }

    public void ButtonGarageScreen()
    {
        ScreenHandlerGameplay.instance.EnableLoadingScreen();
        Application.LoadLevel("MainMenu");
        AudioManager.instance.buttonClickSound.Play();
        Game.currentScreen = GameScreens.Garage;
    }

    public void ButtonGetMoreCash()
    {
        getMoreCashPanel.ActivateObject();
        AudioManager.instance.buttonClickSound.Play();
    }

    public void AddMoreCashInInventory()
    {
        AudioManager.instance.buttonClickSound.Play();
        if (Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            // The handler removes itself once it runs, and one left by a video closed early is
            // removed first, so each rewarded video pays the 500 only once.
            Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
            Chartboost.didCompleteRewardedVideo += HandledidCompleteRewardedVideo;
            Chartboost.showRewardedVideo(CBLocation.HomeScreen);
        }
		else if (VelrinorUnityAds.isReady(VelrinorUnityAds.ZoneRewardString))
		{
			UnityEngine.Advertisements.ShowOptions showoptions = new UnityEngine.Advertisements.ShowOptions ();
			showoptions.resultCallback = HandleShowResult;
			VelrinorUnityAds.ShowAds(VelrinorUnityAds.ZoneRewardString, showoptions);
		}
        else
        {
            noVideoAdsPopUp.ActivateObject();
        }
    }

    /// <summary>
    /// Static so the SDK event can hold it. It pays 500 whatever reward amount the SDK reports.
    /// </summary>
    public static void HandledidCompleteRewardedVideo(CBLocation arg1, int arg2)
    {
        Game.AddMoneyToVault(500);
        Game.SaveGameSettings();
        // The label is refreshed only while the gameplay screen handler exists, but the money is
        // saved either way.
        if (ScreenHandlerGameplay.instance != null)
            ScreenHandlerGameplay.instance.gameOverScreen.GetComponent<GameoverScreen>().CallbackCashAdded();
        Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
    }

	public static void HandleShowResult (UnityEngine.Advertisements.ShowResult result)
	{
		// Only a finished ad pays, while a skipped or failed ad is just logged.
		switch (result)
		{
		case UnityEngine.Advertisements.ShowResult.Finished:
			Game.AddMoneyToVault (500);
			Game.SaveGameSettings ();
			if (ScreenHandlerGameplay.instance != null)
				ScreenHandlerGameplay.instance.gameOverScreen.GetComponent<GameoverScreen> ().CallbackCashAdded ();
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}


    void CallbackCashAdded()
    {
        RefreshCashLabel();
    }

    void RefreshCashLabel()
    {
        // Adds the same 500 just banked, so the label matches the vault credit.
        cashEarned += 500;
        float mCash = cashEarned;
        cashEarnedText.text = string.Format("{0} $", mCash);
    }
}
