/*
 * Drives the state of a gameplay session. Start marks the game Ready, StartGame switches it to
 * Running, and PauseGame and ResumeGame freeze time and mute or unmute audio. GameOver branches on
 * failure versus success. A failure shows the end screens at once. A success first plays the
 * camera animation and music, and then the static OnLevelSuccessAnimationFinish event schedules
 * EnableGameOverScreens one second later. That method counts games played, shows the leaderboard
 * for mission 14 or the game-over screen for any other mission, and, while ads are not removed,
 * decides on interstitial ads and the review prompt.
 */
using UnityEngine;
using ChartboostSDK;

public class GameManager : MonoBehaviour
{

    public static GameManager instance;
    public GameState gameState;
    /// <summary>
    /// True when the level was failed, and GameoverScreen reads it to choose between the failure
    /// and success layout.
    /// </summary>
    internal bool isGameOver;
    /// <summary>
    /// -1 means no tutorial, and Start sets it to 1 on tutorial levels.
    /// </summary>
    public int tutorialState = -1;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Game.SetState(GameState.Ready);
        if (LevelProperty.instance.tutorialLevel)
            tutorialState = 1;
        // Any exception from setting the sleep timeout is ignored, so Start still completes.
        try
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        catch { }
    } 

    internal void GameOver(bool mGameOver)
    {
        // Background operations are suspended before the state becomes GameOver.
        GameTimer.instance.SuspendBGOperations();
        Game.SetState(GameState.GameOver);   
        isGameOver = mGameOver;

        if (isGameOver)
        {
            EnableGameOverScreens();
        }
        else
        {
            // On success the end screens are not opened here: they wait for the camera's success
            // event and the one-second Invoke below.
            GameplayCameraAnimation.instance.GameOverAnimation();
            ScreenHandlerGameplay.instance.hudScreen.SetActive(false);
            HudScreen.instance.arrowRect.gameObject.SetActive(false);
            AudioManager.instance.PlayMissionSuccessMusic();
        }
    }

    internal void EnableGameOverScreens()
    {
        ScreenHandlerGameplay.instance.dialogScreen.SetActive(false);
        ScreenHandlerGameplay.instance.hudScreen.SetActive(false);

        Game.gamesPlayed++;
        Game.SaveGamesPlayed();
        if (LevelsMissionManager.instance.currentMission == 14)
        {
            ScreenHandlerGameplay.instance.EnableLeaderboardScreen();
            // Mission 14 scores the total time in the level, rounded, so 83.6 s becomes 84. A
            // health bar at exactly 0 picks the crash sound and any other value picks the time-up
            // sound.
            int scoreInt = Mathf.RoundToInt(GameTimer.instance.TotalTimeInLevel);
            float value = DamageReceiver.instance.healthBar.value;
            if (value == 0)
                AudioManager.instance.PlayGameOverCrashSound();
            else
                AudioManager.instance.PlayGameOverTimeUp();

            // The first call receives the stage plus one and the second the raw stage index, so
            // stage 0 is sent as 1 and as 0.
            ScoresDemo.singleton.ReportScoreButton_Clicked((LevelsMissionManager.instance.currentStage + 1), scoreInt, ScreenHandlerGameplay.instance.leaderBoardSCreen.GetComponent<LeaderboardScreen>());
            VelrinorBoard.instance.SubmitScore(ScreenHandlerGameplay.instance.leaderBoardSCreen.GetComponent<LeaderboardScreen>(), scoreInt, LevelsMissionManager.instance.currentStage);
        }
        else
        {
            ScreenHandlerGameplay.instance.EnableGameoverScreen();
        }
        if (Game.adsRemoved == 0)
        {
            bool showinterstitial = false;

            // The first five games never pass the coin flip. After that, Random.Range(0, 2) on
            // ints returns 0 or 1, so about half of games qualify. An ad that is already cached is
            // still shown in any game.
            if (Game.gamesPlayed <= 5)
            {
                showinterstitial = false;
            }
            else if (Random.Range(0, 2) == 1)
                showinterstitial = true;

            if (showinterstitial || InterstitialAdDemo.AdCachedStatus())
            {
                if (InterstitialAdDemo.AdCachedStatus())
                {
                    InterstitialAdDemo.showAdClicked();
                }
                else
                {
                    // With nothing cached, a new ad is requested for later, and a Chartboost
                    // interstitial is shown if one is ready or cached otherwise.
                    InterstitialAdDemo.cacheAd();
                    if (ChartboostSDK.Chartboost.hasInterstitial(CBLocation.HomeScreen))
                    {
                        ChartboostSDK.Chartboost.showInterstitial(CBLocation.HomeScreen);
                    }
                    else
                    {
                        ChartboostSDK.Chartboost.cacheInterstitial(CBLocation.HomeScreen);
                    }
                }
            }

            // For an unrated game the prompt appears on every fifth game, such as 5, 10 or 15.
            // When both checks match, the later SetActive(true) is the one that holds.
            if (Game.ratedGame == 0 && Game.gamesPlayed % 15 == 0)
            {
                ScreenHandlerGameplay.instance.reviewGameScreen.SetActive(false);
            }
            if (Game.ratedGame == 0 && Game.gamesPlayed % 5 == 0)
            {
                ScreenHandlerGameplay.instance.reviewGameScreen.SetActive(true);
            }
        }
    }

    internal void StartGame()
    {
        Game.SetState(GameState.Running);  
        GameTimer.instance.StartTimer();
        HudScreen.instance.hudRivet.SetActive(true);
        // Tutorial levels get the HUD rivet but no direction arrow.
        if (LevelProperty.instance.tutorialLevel)
            return;
        HudScreen.instance.arrowRect.gameObject.SetActive(true);
    }

    internal void PauseGame()
    {
        ScreenHandlerGameplay.instance.EnablePauseScreen();
        // The state change is skipped while Game.lastState is None, but time still stops and audio
        // is still muted.
        if(Game.lastState != GameState.None)
        Game.SetState(GameState.Paused);
        Time.timeScale = 0;
        AudioManager.instance.MuteGamePlay();
    }

    internal void ResumeGame()
    {

        if (Game.lastState != GameState.None)
            Game.SetState(GameState.Running);
        // Resumes at Game.timeScaleInGame rather than 1, so a custom game speed survives the
        // pause.
        Time.timeScale = Game.timeScaleInGame;
        AudioManager.instance.UnmuteMuteGamePlay();
    }

    void OnEnable()
    {
        GameplayCameraAnimation.OnLevelSuccessAnimationFinish += new GameplayCameraAnimation.OnAnimationFinish(CameraAnimation_OnLevelSuccessAnimationFinish);
    }

    void CameraAnimation_OnLevelSuccessAnimationFinish()
    {
        // Opens the end screens one second after the success camera animation finishes.
        Invoke("EnableGameOverScreens", 1f);
    }

    void OnDisable()
    {
        GameplayCameraAnimation.OnLevelSuccessAnimationFinish -= new GameplayCameraAnimation.OnAnimationFinish(CameraAnimation_OnLevelSuccessAnimationFinish);
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnApplicationPause(bool status)
    {
        // status true means the application is being paused.
        if (status)
        {
            if (Game.gameState == GameState.GameOver)
                return;
            PauseGame();
        }
    }

    void OnApplicationFocus(bool status)
    {
        // status false means focus was lost, and a finished game is left as it is.
        if (!status)
        {
            if (Game.gameState == GameState.GameOver)
                return;
            PauseGame();
        }
    }
   
}
