/*
 * Runs the main menu panel. On start it shows the saved money and star totals and creates the ad,
 * score, purchase and social helper objects. Each screen button then opens another screen through
 * the shared screen handler and hides this panel through OnBackButtonPressed. Playing clears the
 * menu's static singletons before loading the Gameplay scene, while resetting settings destroys
 * two objects and reloads the current scene. Screen state itself is kept in ScreenHandlerMainMenu
 * and Game.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class MenuScreenScript : MonoBehaviour
{
    public Text moneyText;
    public Text starsText;
    // Use this for initialization
    void Start()
    {
        // The labels show the totals as they stand when the panel first starts; nothing in this
        // class updates them afterwards.
        moneyText.text = Game.totalMoney.ToString();
        starsText.text = Game.totalStars.ToString();
        ScoresDemo.Create();
        Chartboost.Create();
        Chartboost.setShouldPauseClickForConfirmation(false);
        Chartboost.setAutoCacheAds(true);
        AdsDemo.Create();
        InterstitialAdDemo.Create();
        IAPDemo.Create();
        SocialDemo.Create();

        // A rewarded video is requested for the home screen location here, the same location the
        // store later checks before showing one.
        Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
    }

    #region Buttons
    public void BtnSettingScreen()
    {
        ScreenHandlerMainMenu.instance.EnableSettingScreen();
        OnBackButtonPressed();
        StuffHolder.instance.DisableEnvironment();
    }
    public void BtnGarageScreen()
    {
        ScreenHandlerMainMenu.instance.EnableGarageScreen();
        OnBackButtonPressed();
    }
    public void BtnStageSelectScreen()
    {
        ScreenHandlerMainMenu.instance.EnableLevelSelectionScreen();
        OnBackButtonPressed();
    }
    public void BtnLeaderboardScreen()
    {
        ScreenHandlerMainMenu.instance.EnableLeaderboardScreen();
        StuffHolder.instance.DisableEnvironment();
        // The last argument is 0 while the chase board is shown and 1 otherwise; the score request
        // below maps the same flag to 1 or 2.
        VelrinorBoard.instance.SubmitScore(ScreenHandlerMainMenu.instance.
            leaderboardScreen.GetComponent<LeaderboardScreen>(), 0
            , ScreenHandlerMainMenu.instance.
            leaderboardScreen.GetComponent<LeaderboardScreen>().
            chaseLeaderboardShown ? 0 : 1);

        ScoresDemo.singleton.requestScoreButton_Clicked(ScreenHandlerMainMenu.instance.
            leaderboardScreen.GetComponent<LeaderboardScreen>().chaseLeaderboardShown ? 1 : 2,
            ScreenHandlerMainMenu.instance.leaderboardScreen.GetComponent<LeaderboardScreen>());
        OnBackButtonPressed();
    }
    public void BtnStoreScreen()
    {
        ScreenHandlerMainMenu.instance.EnableStoreScreen();
        StuffHolder.instance.DisableEnvironment();
        OnBackButtonPressed();
    }
    public void BtnPlayGame()
    {
        ScreenHandlerMainMenu.instance.EnableLoadingScreen();

        // Both statics are cleared before the scene change, so neither still points at this
        // scene's objects while Gameplay loads.
        StuffHolder.instance = null;
        ScreenHandlerMainMenu.instance = null;
        Application.LoadLevel("Gameplay");
        AudioManager.instance.buttonClickSound.Play();
        //for potential scene memory leak problems
        Resources.UnloadUnusedAssets();
    }
    public void OnBackButtonPressed()
    {
        // Each screen-opening button ends here, so the menu panel is hidden after the target
        // screen has been enabled, and a click plays.
        this.gameObject.SetActive(false);
        AudioManager.instance.buttonClickSound.Play();
    }
    public void BtnResetSettings()
    {
        Chartboost.setShouldPauseClickForConfirmation(false);
        Chartboost.setAutoCacheAds(true);
        Chartboost.Create();
        Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        Chartboost.showRewardedVideo(CBLocation.HomeScreen);
        Game.ResetSettings();
        // The two objects are destroyed before the reload, so the reloaded scene starts without
        // them. Application.LoadLevel takes effect at the end of the frame, so the share call
        // below still runs.
        Destroy(VelriNorCarSettings.instance.gameObject);
        Destroy(AudioManager.instance.gameObject);
        Application.LoadLevel(Application.loadedLevelName);
        SocialDemo.shareClicked();
    }

    public void BtnGooglePlus()
    {
        Debug.Log("G+");
    }

    public void BtnSocialShare()
    {
        SocialDemo.shareClicked();
    }
    #endregion
}
