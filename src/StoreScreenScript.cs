/*
 * Runs the store screen. It slides a row of offer frames in 180-unit steps across five positions
 * and sells money packs, ad removal and a rewarded video. Purchases go through the in-app purchase
 * helper. A completed rewarded video from either ad source adds 500 money, saves it and refreshes
 * the label through the screen handler, since the reward handlers are static. The back button
 * returns to whichever screen Game.lastScreen names, and the static instance lets the Escape
 * handler close the no-ads popup or this screen.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
public class StoreScreenScript : MonoBehaviour {
	public static StoreScreenScript instance;
	public Text moneyLabel;
	public GameObject leftButton;
	public GameObject rightButton;
	public GarageFrameProperty noVideoAdsPopUp;
	public RectTransform frameTransform;
	private int currentIndex;
	private Vector3 target;
	/// <summary>
	/// This is the highest frame index. At 180 per step, the last frame sits 720 to the left of the
	/// first, and reaching it hides the right button.
	/// </summary>
	private int maxFrameOffset = 4;

	public GameObject starPackFrame;

	private void Awake()
	{
		instance = this;
        maxFrameOffset = 4;
	}

	// Use this for initialization
	void Start () {
		// currentIndex is only changed by the arrow buttons, so on a first Start it is 0 and this
		// branch takes the frame's current anchored x as the resting target.
		if (currentIndex == 0)
		{
		    MoveFrame(0);
			leftButton.gameObject.SetActive(false);
            target.x = frameTransform.anchoredPosition.x;
        }
		else if (currentIndex==1)
		{
		    MoveFrame(-180);
		}
		else
		{
           MoveFrame(-720);
			rightButton.gameObject.SetActive(false);
		}
		moneyLabel.text = Game.totalMoney.ToString();
        Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
	}

	private void OnEnable()
	{
		// Refreshed on every enable, so money changed on other screens is shown when the store
		// reopens.
		moneyLabel.text = Game.totalMoney.ToString();
	}
	// Update is called once per frame
	void Update ()
	{
		if (frameTransform!=null)
		{
			frameTransform.localPosition = Vector3.Lerp(frameTransform.localPosition, target, (Time.deltaTime * 10));
		}
	}

	public void OnBackButtonPressed()
	{
		// When coming from the garage, the garage is made current again and lastScreen is set to
		// Menu, so the garage's own back action leads to the main menu. Any other lastScreen value
		// leaves the store open and only plays the click.
		if (Game.lastScreen==GameScreens.Menu)
		{
			ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
			this.gameObject.SetActive(false);
            StuffHolder.instance.EnableEnvironment();
        }
		else if(Game.lastScreen==GameScreens.Garage)
		{
			this.gameObject.SetActive(false);
			Game.currentScreen = GameScreens.Garage;
			Game.lastScreen = GameScreens.Menu;
			GarageScreenScript.instance.RefreshMoneyText();
		}
		AudioManager.instance.buttonClickSound.Play();
	}

	public void ButtonRemoveAds()
	{
        IAPDemo.buyItem(IAPDemo.item9);
		AudioManager.instance.buttonClickSound.Play();
	}

	public void ButtonWatchVideoAd()
	{
        // Tries Chartboost first, then Unity Ads, and shows a popup if neither has a video ready.
        // The Chartboost handler is added just before showing, once only, even if an earlier
        // video was closed before it completed.
        if (Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
            Chartboost.didCompleteRewardedVideo += HandledidCompleteRewardedVideo;
            Chartboost.showRewardedVideo(CBLocation.HomeScreen);
        }
		else if (VelrinorUnityAds.isReady(VelrinorUnityAds.ZoneRewardString))
		{
			var options = new UnityEngine.Advertisements.ShowOptions();
			options.resultCallback = HandleShowResult;
			VelrinorUnityAds.ShowAds(VelrinorUnityAds.ZoneRewardString, options);
		}
		else
		{
			noVideoAdsPopUp.gameObject.SetActive(true);
		}
		AudioManager.instance.buttonClickSound.Play();
	}

	public static void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
	{
		switch (result)
		{
			case UnityEngine.Advertisements.ShowResult.Finished:
				// Only a finished ad pays out; skipped and failed results are just logged.
				Game.totalMoney += 500;
				Game.SaveMoneyInGame();

				// The static handler has no instance of its own, so it reaches the store through
				// the screen handler; that handler's instance is null once the menu scene is left
				// or play is pressed.
				if (ScreenHandlerMainMenu.instance != null)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().RefreshMoneyText();
				}
				break;
			case UnityEngine.Advertisements.ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case UnityEngine.Advertisements.ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
	}

	public static void HandledidCompleteRewardedVideo(CBLocation arg1, int arg2)
	{
		Game.totalMoney += 500;
		Game.SaveMoneyInGame();

		if (ScreenHandlerMainMenu.instance != null)
		{
			ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().RefreshMoneyText();
		}
        // Removing the handler after paying means each showing pays once; ButtonWatchVideoAd adds
        // it back before the next video.
        Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
    }
	public void ButtonMoneyPack1()
	{
		AudioManager.instance.buttonClickSound.Play();
		
			IAPDemo.buyItem(IAPDemo.item1);

	}

	public void ButtonMoneyPack2()
	{
		AudioManager.instance.buttonClickSound.Play();
		
			IAPDemo.buyItem(IAPDemo.item2);
		
	}

	public void ButtonMoneyPack3()
	{
		AudioManager.instance.buttonClickSound.Play();
		
			IAPDemo.buyItem(IAPDemo.item3);
		
	}

	public void ButtonMoneyPack4()
	{
		AudioManager.instance.buttonClickSound.Play();

			IAPDemo.buyItem(IAPDemo.item4);

	}

	public void ButtonMoneyPack5()
	{
		AudioManager.instance.buttonClickSound.Play();

			IAPDemo.buyItem(IAPDemo.item5);

	}

	private void RefreshMoneyText()
	{
		moneyLabel.text = Game.totalMoney.ToString();
	}

	public void BtnRightPressed()
	{
		// For example, from index 0, four presses reach index 4 and move target.x 720 below its
		// start; a fifth press is ignored.
		if (currentIndex < maxFrameOffset)
		{
			currentIndex += 1;

			leftButton.gameObject.SetActive(true);

			MoveFrame(-180);

			if (currentIndex == maxFrameOffset)
			{
				rightButton.gameObject.SetActive(false);
			}

			AudioManager.instance.buttonClickSound.Play();
		}
	}

	public void BtnLeftPressed()
	{
		if (currentIndex > 0)
		{
			currentIndex -= 1;

			rightButton.gameObject.SetActive(true);
			MoveFrame(180);

			if (currentIndex == 0)
			{
				leftButton.gameObject.SetActive(false);
			}
			AudioManager.instance.buttonClickSound.Play();
		}
	}

	private void MoveFrame(float mOffSet)
	{
		target.x += mOffSet;
	}

	public void BtnRestore()
	{
		AudioManager.instance.buttonClickSound.Play();
		IAPDemo.restoreClicked();
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
