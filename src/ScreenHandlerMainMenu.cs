/*
 * Switches the main menu scene's screens. It holds every screen object, activates screens on
 * request and records the current and previous screen in Game so that back buttons know where to
 * return. On start it reopens the garage or stage selection screen if Game says that screen was
 * current. Each frame it turns the Escape key into the right back action for the open screen. It
 * also listens for the camera animation event to show or hide level selection, and other scripts
 * reach it through the static instance, which is cleared on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenHandlerMainMenu : MonoBehaviour
{
	public static ScreenHandlerMainMenu instance;

	public GameObject mainMenuScreen;
	public GameObject levelSelectScreen;
	public GameObject garageScreen;
	public GameObject loadingScreen;
    public GameObject leaderboardScreen;
    public GameObject settingsScreen;
    public GameObject storeScreen;
    public GameObject quitGameScreen;
    public GameObject reviewGameScreen;
	// Use this for initialization
	void Awake ()
	{
		instance = this;
		Game.LoadGameSettings();
	}

	private void Start()
	{
		if (loadingScreen != null)
		{
			loadingScreen.SetActive(false);
		}

		// Game's fields are static and outlive a scene load, so loading this scene again reopens
		// the garage or stage selection screen if one of them was current.
		if (Game.currentScreen==GameScreens.Garage)
		{
            EnableGarageScreen();
            mainMenuScreen.SetActive(false);
            // EnableGarageScreen has just copied the old currentScreen, itself Garage, into
            // lastScreen; setting Menu here makes the garage's back action return to the main
            // menu.
            Game.lastScreen = GameScreens.Menu;
            StuffHolder.instance.DisableEnvironment();
        }
        if (Game.currentScreen == GameScreens.StageSelect)
        {
            EnableLevelSelectionScreen();
            mainMenuScreen.SetActive(false);
            Game.lastScreen = GameScreens.Menu;
            StuffHolder.instance.mainMenuObjects.SetActive(false);
        }
    }
    // Update is called once per frame
	void Update()
	{
		// Only one branch runs per press, checked in a fixed order. Within a screen, an open popup
		// is closed first and the method returns, so each Escape closes one layer.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (levelSelectScreen.activeSelf)
			{
				LevelSelectionScript.instance.OnBackButtonPressed();
			}
            else if (settingsScreen.activeSelf)
            {
                SettingsScreen.instance.OnBackButtonPressed();
            }
            else if (storeScreen.activeSelf)
            {
                if (StoreScreenScript.instance.noVideoAdsPopUp.gameObject.activeSelf)
                {
                    StoreScreenScript.instance.noVideoAdsPopUp.gameObject.SetActive(false);
                    return;
                }
                StoreScreenScript.instance.OnBackButtonPressed();
            }
            else if (garageScreen.activeSelf)
			{
                // Garage popups are checked in this order, and only the first open one is closed
                // per press; with none open, the garage's own back action runs.
                if (GarageScreenScript.instance.lockedPanelFrame.gameObject.activeSelf)
                {
                    GarageScreenScript.instance.lockedPanelFrame.gameObject.SetActive(false);
                    return;
                }

                else if (GarageScreenScript.instance.promptPurchaseFrame.gameObject.activeSelf)
                {
                    GarageScreenScript.instance.promptPurchaseFrame.gameObject.SetActive(false);
                    return;
                }

                if (GarageScreenScript.instance.promptUpgradeFrame.gameObject.activeSelf)
                {
                    GarageScreenScript.instance.promptUpgradeFrame.gameObject.SetActive(false);
                    return;
                }

                if (GarageScreenScript.instance.promptStoreFrame.gameObject.activeSelf)
                {
                    GarageScreenScript.instance.promptStoreFrame.gameObject.SetActive(false);
                    return;
                }

                if(GarageScreenScript.instance.getStarsFrame.gameObject.activeSelf)
                {
                    GarageScreenScript.instance.getStarsFrame.gameObject.SetActive(false);
                    return;
                }

                if (GarageScreenScript.instance.noVideoAdsPopUp.gameObject.activeSelf)
                {
                    GarageScreenScript.instance.noVideoAdsPopUp.gameObject.SetActive(false);
                    return;
                }

                GarageScreenScript.instance.OnBackButtonPressed();
            }
            else if(leaderboardScreen.activeSelf)
            {
                if (leaderboardScreen.GetComponent<LeaderboardScreen>().editScreen.gameObject.activeSelf )
                {
                    leaderboardScreen.GetComponent<LeaderboardScreen>().editScreen.gameObject.SetActive(false);
                    return;
                }
                leaderboardScreen.GetComponent<LeaderboardScreen>().OnBackButtonPressed();
            }
            else if (mainMenuScreen.activeSelf)
            {
                // On the main menu, Escape closes the quit or review popup if either is open and
                // otherwise opens the quit popup, so two presses in a row open and then close it.
                if (quitGameScreen.activeSelf)
                {
                    quitGameScreen.SetActive(false);
                    return;
                }
                if (reviewGameScreen.activeSelf)
                {
                    reviewGameScreen.SetActive(false);
                    return;
                }
                quitGameScreen.SetActive(true);
            }
		}
	}

    #region Screens Switching
    internal void EnableMainMenuScreen()
    {
        // Each switch saves the outgoing screen before overwriting currentScreen. The settings and
        // leaderboard openers skip this, so opening them leaves both values unchanged.
        Game.lastScreen = Game.currentScreen;
        mainMenuScreen.SetActive(true);
        Game.currentScreen = GameScreens.Menu;
    }

    internal void EnableGarageScreen()
    {
        Game.lastScreen = Game.currentScreen;
        garageScreen.SetActive(true);
        Game.currentScreen = GameScreens.Garage;
    }

    internal void EnableLevelSelectionScreen()
    {
        Game.lastScreen = Game.currentScreen;
        levelSelectScreen.SetActive(true);
        Game.currentScreen = GameScreens.StageSelect;
    }

    internal void EnableLoadingScreen()
    {
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(true);

            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Length - 1.
            string mHint = GameVariables.loadingHints[Random.Range(0, GameVariables.loadingHints.Length)];
            loadingScreen.GetComponent<GarageFrameProperty>().SetTextValue(mHint);
        }
    }
    internal void EnableSettingScreen()
    {
        settingsScreen.SetActive(true);
    }
    internal void EnableLeaderboardScreen()
    {
        leaderboardScreen.SetActive(true);
    }
    internal void EnableStoreScreen()
    {
        Game.lastScreen = Game.currentScreen;
        storeScreen.SetActive(true);
        Game.currentScreen = GameScreens.Store;
    }
    #endregion

    private void OnEnable()
    {
        // The handler is added while enabled and removed in OnDisable, so the static event never
        // calls it on a disabled or destroyed handler.
        CameraAnimate.CamAnimationFinished += CameraAnimate_CamAnimationFinished;
    }

    private void CameraAnimate_CamAnimationFinished(int houseID, bool disableUI)
    {
        // Only houseID 5 is acted on; the flag goes straight to SetActive, so true shows level
        // selection and false hides it.
        if (houseID==5)
        {
            levelSelectScreen.SetActive(disableUI);
        }
    }

    private void OnDisable()
    {
        CameraAnimate.CamAnimationFinished -= CameraAnimate_CamAnimationFinished;
    }

    private void OnDestroy()
	{
		instance = null;
	}
}
