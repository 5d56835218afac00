/*
 * Runs the garage menu over a separately loaded Garage scene, where GarageManager shows the car.
 * This screen handles paint, wheel, speed and health purchases, car unlocking and reward videos
 * that grant stars. Car data is found through GameVariables.carSequenceIndex into
 * VelriNorCarSettings, and purchases change that data, GarageCarProperty lock flags and Game's
 * money and stars before saving. Two-step purchases record the choice in featurePart,
 * selectedPaint, selectedWheel or upgradePart when the prompt opens, and the confirm handlers read
 * it back. EnableLockButton must run for a locked car before BtnUnlock or UnlockCarFromGarage,
 * since it fills starsToUnlock and moneyToPurchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class GarageScreenScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static GarageScreenScript instance;
	public GameObject leftButton;
	public GameObject rightButton;
	bool isInit=false;
	public Slider healthSlider;
	public Slider speedSlider;
	public RectTransform healthSliderMaxValue;
	public RectTransform speedSliderMaxValue;

	public GameObject healthButtonUpgrade;
	public GameObject speedButtonUpgrade;
	public Text cashLabel;
	public Text starLabel;
	public Button btnAddStars;

	/// <summary>
	/// Visible while the viewed car is locked. Most buttons check it and show the locked panel
	/// instead of acting.
	/// </summary>
	public GameObject lockButton;

	[Header("Frame holders")]
	public GarageFrameProperty starFrame;
	public GarageFrameProperty cashFrame;
	public GarageFrameProperty lockedPanelFrame;
	public GarageFrameProperty promptPurchaseFrame;
	public GarageFrameProperty promptUpgradeFrame;
	public GarageFrameProperty promptStoreFrame;
	public GarageFrameProperty promptUnlockCarFrame;
	public GarageFrameProperty getStarsFrame;
	public GarageFrameProperty noVideoAdsPopUp;

	[Header("Car Property")]
	public Material tyreMtl;
	/// <summary>
	/// Replaced by RefreshCarColor with a copy of the current car's palette; paint button names
	/// index into it.
	/// </summary>
	public Color[] carColor;

	/// <summary>
	/// 1 when the pending 500$ purchase is a paint and 2 for wheels. ButtonUnlockCarFeature treats
	/// any value other than 1 as wheels.
	/// </summary>
	int featurePart;
	int selectedWheel;
	int selectedPaint;
	/// <summary>
	/// 1 for speed and 2 for health, set by ProcessUpgrades and read by BtnUpdateValues, which
	/// upgrades health for any value other than 1.
	/// </summary>
	int upgradePart;
	/// <summary>
	/// Game.currentCarIndex as captured in OnEnable, written back by OnBackButtonPressed.
	/// </summary>
	int currentSelectedCar;

	/// <summary>
	/// Both are filled by EnableLockButton for the car being viewed.
	/// </summary>
	int starsToUnlock;
	int moneyToPurchase;

	void Awake()
	{
		instance=this;
		// Loads the Garage scene additively only when no GarageManager exists, so returning here
		// does not add a second copy.
		if(GarageManager.instance==null)
		Application.LoadLevelAdditive("Garage");
	}
	// Use this for initialization
	void Start ()
	{
		isInit = true;
		starLabel.text = Game.totalStars.ToString ();
		RefreshCashLabel();
		lockedPanelFrame.DeactivateObject();
		// Caches a Chartboost rewarded video early so BtnAddStarsIntoInventory can find one ready.
		Chartboost.cacheRewardedVideo (CBLocation.HomeScreen);
	}
	public void BtnSettingScreen()
	{
		Debug.Log ("setting");
		AudioManager.instance.buttonClickSound.Play();
	}
	public void BtnStageSelectScreen()
	{
		ScreenHandlerMainMenu.instance.EnableLevelSelectionScreen();
		OnBackButtonPressed();
	}
	public void BtnPlayGame()
	{
		// A locked car shows the locked panel; the scene loads only for an unlocked car.
		if(lockButton.gameObject.activeSelf)
		{
			lockedPanelFrame.ActivateObject();
		}
		else
		{
			Application.LoadLevel("Gameplay");
		}
		AudioManager.instance.buttonClickSound.Play();
		Resources.UnloadUnusedAssets();
	}
	public void OnBackButtonPressed()
	{
		// Coming from stage select returns there; coming from the menu restores the main menu,
		// car and camera.
		if(Game.lastScreen==GameScreens.StageSelect)
		{
			ScreenHandlerMainMenu.instance.EnableLevelSelectionScreen();
			Game.lastScreen=GameScreens.Garage;
		}
		else if (Game.lastScreen==GameScreens.Menu)
		{
			// currentSelectedCar is the index captured in OnEnable. While the lock button shows,
			// that index and its car's saved paint color are written back before saving, so the
			// saved index is the one from when the garage opened.
			if(lockButton.activeSelf)
			{
				Game.currentCarIndex = currentSelectedCar;
				// carSequenceIndex holds 1-based positions into velriNorCars, hence the minus one;
				// the same mapping is used everywhere below.
				int tempCarIndex = GameVariables.carSequenceIndex[currentSelectedCar]-1;
				VelriNorCarSettings.VelriNorCarSetting tempCar = VelriNorCarSettings.instance.velriNorCars[tempCarIndex];
				GameVariables.gvCarColor=tempCar.carColors[tempCar.currentColor];
				Game.SaveCarIndexValue ();
			}
			else
			{
				Game.SaveCarIndexValue ();
			}
			ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
			StuffHolder.instance.EnableCarAndEnvironment();
			CameraAnimate.instance.ResetCamera();
			Game.lastScreen=GameScreens.Garage;
		}
		// The screen hides itself even when lastScreen is neither StageSelect nor Menu.
		gameObject.SetActive(false);
		if(GarageManager.instance != null)
		{
			GarageManager.instance.DisableGarageObject();
		}
		AudioManager.instance.buttonClickSound.Play();
	}
	public void BtnLeftPressed()
	{
		GarageManager.instance.LeftButton ();
	}
	public void BtnRightPressed()
	{
		GarageManager.instance.RightButton ();
	}

	void OnEnable()
	{
		// OnEnable runs before Start on the first activation, so isInit, which is set in Start,
		// limits reactivating the garage object to later enables.
		if(isInit)
		{
			GarageManager.instance.gameObject.SetActive(true);
		}
		ScreenHandlerMainMenu.instance.mainMenuScreen.SetActive(false);
		currentSelectedCar = Game.currentCarIndex;
		RefreshCashLabel();
	}

	public void BtnApplyPaintJob(GameObject colorBtn)
	{
		// Button names are color indices into paintLockedID and carColor; a non-numeric name makes
		// int.Parse throw.
		int colorID = int.Parse(colorBtn.name);
		if(lockButton.gameObject.activeSelf)
		{
			string alertString = "Unlock the car first.";
			lockedPanelFrame.ActivateObject();
			lockedPanelFrame.SetTextValue(alertString); 
			return;
		}
		// Lock flag 1 means the paint costs 500$. Under 500 the store prompt opens; otherwise the
		// confirm prompt opens and the choice is kept for ButtonUnlockCarFeature. Early returns
		// skip the click sound.
		if (GarageCarProperty.instance.paintLockedID[colorID] == 1) 
		{
			if(Game.totalMoney<500f)
			{
				string alertString = "You need 500$ to unlock this. Get more cash?";
				promptStoreFrame.ActivateObject();
				promptStoreFrame.SetTextValue(alertString);
				return;
			}
			promptPurchaseFrame.ActivateObject();
			promptPurchaseFrame.SetTextValue ("Apply paint for 500$?");
			featurePart=1;
			selectedPaint = colorID;
		}
		else
		{
			SetPaintOnCar(colorID);
		}
		AudioManager.instance.buttonClickSound.Play();
	}

	void SetPaintOnCar(int colorID)
	{
		GarageManager.instance.ChangeCarPaint (carColor [colorID]);
		// Stores the index in the car's settings and through GarageCarProperty, where
		// RefreshCarColor later reads it as currentColor.
		int tempCarIndex = GameVariables.carSequenceIndex[Game.currentCarIndex]-1;
		VelriNorCarSettings.instance.velriNorCars[tempCarIndex].currentColor = colorID;
		GarageCarProperty.instance.SaveCurrentColorValue (colorID);
	}

	void SetWheelsOnCar(int wheelID)
	{
		// The wheel index is scaled to a texture offset: wheelID 3 gives 300/1024 = 0.29296875.
		// That value is applied to the model, stored in alloyWheelOffset and saved.
		float count = (wheelID*100f)/1024f;
		GarageManager.instance.ChangeCarTyres(count);
		int tempCarIndex = GameVariables.carSequenceIndex[Game.currentCarIndex]-1;
		VelriNorCarSettings.instance.velriNorCars[tempCarIndex].alloyWheelOffset = count;
		GarageCarProperty.instance.SaveCurrentWheelValue (count);
	}

	public void BtnSwitchTyres(GameObject tyreBtn)
	{
		int wheelID = int.Parse(tyreBtn.name);
		if(lockButton.gameObject.activeSelf)
		{
			string alertString = "Unlock the car first.";
			lockedPanelFrame.ActivateObject();
			lockedPanelFrame.SetTextValue(alertString); 
			return;
		}
		// Follows the same flow as paint: flag 1 costs 500$, and the pending choice goes into
		// featurePart 2 and selectedWheel.
		if (GarageCarProperty.instance.wheelsLockedID [wheelID] == 1) 
		{
			if(Game.totalMoney<500f)
			{
				string alertString = "You need 500$ to unlock this. Get more cash?";
				promptStoreFrame.ActivateObject();
				promptStoreFrame.SetTextValue(alertString);
				return;
			}
			promptPurchaseFrame.ActivateObject();
			promptPurchaseFrame.SetTextValue ("Apply Wheels for 500$?");
			featurePart=2;
			selectedWheel=wheelID;
		}
		else
		{
			SetWheelsOnCar(wheelID);
		}
		AudioManager.instance.buttonClickSound.Play();
	}

	public void ButtonUnlockCarFeature()
	{
		// Money is checked again before charging. On success the lock flag is cleared and saved,
		// the car and lock buttons are reloaded, the prompt closes and the item is applied.
		if(featurePart== 1)
		{
			if(Game.totalMoney-500>=0)
			{
			
				Game.totalMoney-=500;
				RefreshMoneyText();
				GarageCarProperty.instance.paintLockedID[selectedPaint]=0;
				GarageCarProperty.instance.SaveCarData();
				GarageManager.instance.LoadCarProperties();
				ButtonLockHandlerPaint.instance.RefreshPaintButtons(Game.currentCarIndex);
				promptPurchaseFrame.DeactivateObject();
				SetPaintOnCar(selectedPaint);
			}
		}
		else if(Game.totalMoney-500>=0)
		{
			Game.totalMoney-=500;
			RefreshMoneyText();
			GarageCarProperty.instance.wheelsLockedID[selectedWheel] =0;
			GarageCarProperty.instance.SaveCarData();
			GarageManager.instance.LoadCarProperties();
			ButtonLockHandlerAlloys.instance.RefreshAlloyButtons(Game.currentCarIndex);
			promptPurchaseFrame.DeactivateObject();
			SetWheelsOnCar(selectedWheel);
		}
		// Settings are saved even when the money check fails.
		Game.SaveGameSettings();
		AudioManager.instance.buttonClickSound.Play();
	}
	internal void RefreshCarProperties (int carID)
	{
		RefreshCarColor(carID);
	}
	internal void RefreshCarColor(int carID)
	{
		int tempCarIndex = GameVariables.carSequenceIndex[carID]-1;
		VelriNorCarSettings.VelriNorCarSetting tempCar = VelriNorCarSettings.instance.velriNorCars[tempCarIndex];
		int colorLength = tempCar.carColors.Length;         
		// Sized to the car's palette, so indices match carColors and currentColor.
		carColor = null;
		carColor = new Color[colorLength];
		for(int i=0;i<colorLength;i++)
		{
			carColor[i]=tempCar.carColors[i];
		}
		int colorID = tempCar.currentColor;         
		// Publishes the saved color and wheel offset to GameVariables, then refreshes the sliders.
		GameVariables.gvCarColor=carColor[colorID];  
		GameVariables.gvWheelOffset = tempCar.alloyWheelOffset;
		UpdateSliders (tempCar);
	}

	void UpdateSliders(VelriNorCarSettings.VelriNorCarSetting carObject)
	{
		healthSlider.value = carObject.currentHealth;
		// Max markers sit at 160 units times the max in slider scale. For example, maxhealth 80
		// gives 0.8, so x is 128, and maxGearRatio 1.5 gives 1-1.5/3 = 0.5, so x is 80.
		healthSliderMaxValue.anchoredPosition = new Vector2(160*ConvertMaxHealthValue(carObject.maxhealth),0f);
		speedSlider.value = TranslatedValueForSpeed (carObject.currentGearRatio);
		speedSliderMaxValue.anchoredPosition = new Vector2(160*TranslatedValueForSpeed(carObject.maxGearRatio),0f);
		// The health value is compared as text against the max scaled back to slider units:
		// maxhealth 80 gives 0.8*100, rounded so float noise such as 30.000002 still reads "30".
		bool healthCondition = healthSlider.value.ToString()==Mathf.Round(ConvertMaxHealthValue(carObject.maxhealth)*100).ToString();
		// Both speeds are rounded to two decimals before the string compare, so 0.5333334 and 0.53
		// match. An upgrade button hides once its value reaches the max.
		string speedText = (Mathf.Round(speedSlider.value*100f)/100f).ToString();
		string maxSpeedText = (Mathf.Round(TranslatedValueForSpeed(carObject.maxGearRatio)*100f)/100f).ToString();
		bool speedCondition = speedText==maxSpeedText;
		healthButtonUpgrade.SetActive(!healthCondition);
		speedButtonUpgrade.SetActive(!speedCondition);
	}

	public void BtnUpgradeSpeed()
	{
		if(lockButton.gameObject.activeSelf)
		{
			string alertString = "Unlock the car first.";
			lockedPanelFrame.ActivateObject();
			lockedPanelFrame.SetTextValue(alertString); 
		}
		else
		{
		ProcessUpgrades (1);
		}
		AudioManager.instance.buttonClickSound.Play();
	}
	public void BtnUpgradeHealth()
	{
		if(lockButton.gameObject.activeSelf)
		{
			string alertString = "Unlock the car first.";
			lockedPanelFrame.ActivateObject();
			lockedPanelFrame.SetTextValue(alertString); 
		}
		else
		{
			ProcessUpgrades (2);
		}
		AudioManager.instance.buttonClickSound.Play();
	}

	void ProcessUpgrades (int upgradeID)
	{
		// Read later by BtnUpdateValues. Under 1000 cash the store prompt opens instead of the
		// upgrade prompt.
		upgradePart = upgradeID;
		int tempCarID = GarageManager.instance.currentCarIndex;
		int tempCarIndex = GameVariables.carSequenceIndex[tempCarID]-1;
		VelriNorCarSettings.VelriNorCarSetting tempCar = VelriNorCarSettings.instance.velriNorCars[tempCarIndex];

		if(Game.totalMoney<1000)
		{
			string alertString = "You don't have enough cash. Get more cash?";
			promptStoreFrame.ActivateObject();
			promptStoreFrame.SetTextValue(alertString);
			return;
		}
		promptUpgradeFrame.ActivateObject();
	}

	public void BtnUpdateValues()
	{
		float incrementValue = 0;
		float currentPartValue = 0;
		float maxValue = 0;
		int tempCarID = GarageManager.instance.currentCarIndex;
		int tempCarIndex = GameVariables.carSequenceIndex[tempCarID]-1; 
		VelriNorCarSettings.VelriNorCarSetting tempCar = VelriNorCarSettings.instance.velriNorCars[tempCarIndex];

		// Speed lowers the gear ratio by 0.1 while it is above maxGearRatio: 2.0 becomes 1.9,
		// moving the speed slider from about 0.333 to 0.367. Health rises by 5 while below
		// maxhealth. Each step costs 1000 and is saved.
		if(upgradePart==1)
		{
			incrementValue = 0.1f; 
			currentPartValue = tempCar.currentGearRatio;
			maxValue = tempCar.maxGearRatio;

			if(currentPartValue>maxValue)
			{
				Game.totalMoney-=1000;
				RefreshMoneyText();
				currentPartValue-=incrementValue;
				tempCar.currentGearRatio = currentPartValue; 
				GarageCarProperty.instance.SetGearRatioValue(currentPartValue);
				UpdateSliders(tempCar);
			}
		}
		else
		{
			incrementValue = 5;
			currentPartValue = tempCar.currentHealth;
			maxValue = tempCar.maxhealth;

			if(currentPartValue<maxValue)
			{
				Game.totalMoney-=1000;
				RefreshMoneyText();
				currentPartValue+=incrementValue;
				tempCar.currentHealth = currentPartValue; 
				GarageCarProperty.instance.SetHealthValue(currentPartValue);
				UpdateSliders(tempCar);
			}
		}
		Game.SaveGameSettings();
		AudioManager.instance.buttonClickSound.Play();
	}

	public void BtnUnlock()
	{
		string alertString = "";
		// An active star frame means too few stars, so only a message shows. With the cash frame,
		// cars at index 12 and above go to the store purchase. Other cars open a confirm prompt
		// when moneyToPurchase is affordable, and the store prompt when it is not.
		if(starFrame.gameObject.activeSelf)
		{
			alertString = string.Format("This car will be available after {0} stars.",starsToUnlock);
			lockedPanelFrame.ActivateObject();
			lockedPanelFrame.SetTextValue(alertString); 
		}
		else if(cashFrame.gameObject.activeSelf)
		{
			if(Game.currentCarIndex>=12)
			{
				PurchaseCarFromStore();
				return;
			}

			if(moneyToPurchase<=Game.totalMoney)
			{
				promptUnlockCarFrame.ActivateObject();
				promptUnlockCarFrame.SetTextValue(string.Format("Do you want to purchase this car for {0}?",moneyToPurchase));
				return;
			}
			else
			{
				alertString = "You don't have enough cash. Get more cash?";
				promptStoreFrame.ActivateObject();
				promptStoreFrame.SetTextValue(alertString);
			}

		}
		AudioManager.instance.buttonClickSound.Play();
	}

	public void UnlockCarFromGarage()
	{
		// Charges moneyToPurchase as last set by EnableLockButton, then hides the lock and both
		// frames and saves the balance.
		Game.SaveCarData (Game.currentCarIndex,Game.unlockedCarString);
		GarageManager.instance.LoadCarProperties ();
		Game.totalMoney -= moneyToPurchase;
		RefreshMoneyText();
		DisableLockButton();
		Game.SaveMoneyInGame();
	}
	internal void RefreshMoneyText()
	{
		cashLabel.text = Game.totalMoney.ToString();
	}
	internal void DisableLockButton()
	{
		lockButton.gameObject.SetActive(false);
		cashFrame.DeactivateObject ();
		starFrame.DeactivateObject ();
	}
	internal void EnableLockButton()
	{
		// Example with starsToUnlock 20: 25 stars shows the cash frame with the price, while 10
		// stars shows the star frame with 20. A negative starsToUnlock always ends on the cash
		// frame reading BUY.
		lockButton.gameObject.SetActive(true);
		int tempCarIndex = GameVariables.carSequenceIndex[GarageManager.instance.currentCarIndex]-1;
		VelriNorCarSettings.VelriNorCarSetting tempCar = VelriNorCarSettings.instance.velriNorCars[tempCarIndex];
		starsToUnlock = tempCar.starToUnlock;
		moneyToPurchase = tempCar.moneyToPurchase;
		starFrame.DeactivateObject ();
		cashFrame.DeactivateObject ();
		if(Game.totalStars>=starsToUnlock)
		{
			starFrame.DeactivateObject ();
			cashFrame.ActivateObject ();
			cashFrame.SetTextValue(moneyToPurchase.ToString ());
		}
		else
		{
			starFrame.ActivateObject ();
			cashFrame.DeactivateObject ();
			starFrame.SetTextValue(starsToUnlock.ToString());
		}
		if(starsToUnlock<0)
		{
			starFrame.DeactivateObject();
			cashFrame.ActivateObject();
			cashFrame.SetTextValue("BUY");
		}
	}

	public void BtnEnableStoreScreen()
	{
		ScreenHandlerMainMenu.instance.EnableStoreScreen();
		AudioManager.instance.buttonClickSound.Play();
	}

	public void BtnEnableGetStarsFrame()
	{
		getStarsFrame.ActivateObject();
		AudioManager.instance.buttonClickSound.Play();
	}
	public void BtnAddStarsIntoInventory()
	{
		AudioManager.instance.buttonClickSound.Play();
		if(Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
		{
			// The handler removes itself after one reward, and one left by a video closed early is
			// removed first, so each showing grants one star.
			Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
			Chartboost.didCompleteRewardedVideo += HandledidCompleteRewardedVideo;
			Chartboost.showRewardedVideo(CBLocation.HomeScreen);
			return;
		}
		// else show Zone ADS
		if (VelrinorUnityAds.isReady (VelrinorUnityAds.ZoneRewardString)) 
		{
			ShowOptions options = new ShowOptions ();
			options.resultCallback = HandleShowResult;
			VelrinorUnityAds.ShowAds (VelrinorUnityAds.ZoneRewardString, options);
		} 
		else 
		{
			noVideoAdsPopUp.ActivateObject();
		}
	}

	/// <summary>
	/// Being static, it reaches the screen through ScreenHandlerMainMenu.garageScreen to refresh
	/// the star label and car data. Only a Finished result adds and saves a star.
	/// </summary>
	public static void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Game.totalStars++;
			Game.SaveStarsInGame();
			if(ScreenHandlerMainMenu.instance != null)
			{
				ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().CallbackStarsAdded();
			}
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// Grants, saves and refreshes one star the same way HandleShowResult does for a finished
	/// video.
	/// </summary>
	public static void HandledidCompleteRewardedVideo (CBLocation arg1, int arg2)
	{
		Game.totalStars++;
		Game.SaveStarsInGame();
		if(ScreenHandlerMainMenu.instance != null)
		{
			ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().CallbackStarsAdded();
		}
		Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
	}
	void CallbackStarsAdded()
	{
		RefreshStarLabel();
		if (GarageManager.instance) 
		{
			GarageManager.instance.LoadCarProperties();
		}
	}

	

	void RefreshCashLabel()
	{
		cashLabel.text = Game.totalMoney.ToString();
	}
	void RefreshStarLabel()
	{
		starLabel.text = Game.totalStars.ToString();
	}

	/// <summary>
	/// Maps a gear ratio to a 0 to 1 speed value where a lower ratio is faster: 0 gives 1, 1.5
	/// gives 0.5 and 3 gives 0.
	/// </summary>
	float TranslatedValueForSpeed(float mValue)
	{
		return 1-mValue/3;
	}
	/// <summary>
	/// Health in slider scale: 80 gives 0.8.
	/// </summary>
	float ConvertMaxHealthValue(float mValue)
	{
		return mValue/100;
	}

	void OnDestroy()
	{
		// Clears the static reference so it does not point at a destroyed screen.
		instance = null;
	}

	void PurchaseCarFromStore()
	{
		int currentCarIndex = Game.currentCarIndex;
		// Only indices 12 and 13 map to store items; any other index does nothing.
		if(currentCarIndex==12)
		{
			IAPDemo.buyItem(IAPDemo.item7);
		}
		else if(currentCarIndex==13)
		{
			IAPDemo.buyItem(IAPDemo.item8);
		}
	}

	public void BtnRestore()
	{
		AudioManager.instance.buttonClickSound.Play();
		IAPDemo.restoreClicked();
	}
	void PurchaseCarCallback()
	{
		UnlockCarFromGarage();
	}
}
