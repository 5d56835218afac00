/*
 * Sets up in-app purchases through the Reign InAppPurchaseManager and turns each successful
 * purchase into a game reward. Create builds one persistent instance and calls createIAP, which
 * registers the same nine product IDs for every store platform and passes createdCallback to Init.
 * That callback then replays interrupted purchases through awardInterruptedPurchases. Buy and
 * restore requests go through MainInAppAPI, and their callbacks match the returned ID against the
 * item fields: six consumable IDs add money, two permanent IDs unlock cars in slots 12 and 13, and
 * one permanent ID turns ads off. Each reward is saved through Game before any open menu or garage
 * screen is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Reign;

public class IAPDemo : MonoBehaviour {
	/// <summary>
	/// Set by Create on its first run; while it is non-null, Create returns it and builds nothing
	/// more.
	/// </summary>
	public static IAPDemo singleton;

    public static IAPDemo Create()
    {
		// Only the first call builds the object and calls createIAP, so the store setup runs once
		// as long as singleton stays set.
		if (singleton == null) {
			GameObject iapDemoGO = new GameObject ();
			singleton = iapDemoGO.AddComponent<IAPDemo> ();
			singleton.name = "IAPDemo";
			createIAP ();
			// Keeps the host GameObject across scene loads, such as the one backClicked starts, so
			// singleton keeps pointing at a live component.
			DontDestroyOnLoad (singleton);
		}
		return singleton;
    }

	/// <summary>
	/// Product IDs are compared in the callbacks with string Equals, so a returned ID must match
	/// exactly to grant anything. The fields are not readonly: changing one after createIAP changes
	/// what the callbacks match, but not what was registered with the stores.
	/// </summary>
	public static string item1 = "com.velrinor.hotfoot2.moneypack1";
	public static string item2 = "com.velrinor.hotfoot2.moneypack2";
	public static string item3 = "com.velrinor.hotfoot2.moneypack3";
	public static string item4 = "com.velrinor.hotfoot2.moneypack4";
	public static string item5 = "com.velrinor.hotfoot2.moneypack5";
	public static string item6 = "com.velrinor.hotfoot2.moneypack6";

	public static string item7 = "com.velrinor.hotfoot2.car1";
	public static string item8 = "com.velrinor.hotfoot2.car2";

	public static string item9 = "com.velrinor.hotfoot2.removead";

	public static void createIAP()
	{
		// The array size must match the nine entries filled below; any slot left unfilled would
		// stay null in every platform list.
		InAppPurchaseID[] iap = new InAppPurchaseID[9];
		// new decimal(0.99) gives the price 0.99. Consumable is the type used for the money packs,
		// which add to the balance on every successful purchase.
		iap[0] = new InAppPurchaseID (item1, new decimal(0.99), "$", InAppPurchaseTypes.Consumable);
		iap[1] = new InAppPurchaseID (item2, new decimal(1.99), "$", InAppPurchaseTypes.Consumable);
		iap[2] = new InAppPurchaseID (item3, new decimal(2.99), "$", InAppPurchaseTypes.Consumable);
		iap[3] = new InAppPurchaseID (item4, new decimal(3.99), "$", InAppPurchaseTypes.Consumable);
		iap[4] = new InAppPurchaseID (item5, new decimal(4.99), "$", InAppPurchaseTypes.Consumable);
		iap[5] = new InAppPurchaseID (item6, new decimal(9.99), "$", InAppPurchaseTypes.Consumable);
				
		// The two cars and ad removal are Permanent, and these are the only IDs
		// restoreAppsCallback acts on.
		iap[6] = new InAppPurchaseID (item7, new decimal(4.99), "$", InAppPurchaseTypes.Permanent);
		iap[7] = new InAppPurchaseID (item8, new decimal(4.99), "$", InAppPurchaseTypes.Permanent);

		iap[8] = new InAppPurchaseID (item9, new decimal(0.99), "$", InAppPurchaseTypes.Permanent);

		InAppPurchaseDesc inAppPurchaseDesc = new InAppPurchaseDesc();
		inAppPurchaseDesc.Testing = false;
		inAppPurchaseDesc.ClearNativeCache = false;
		 //T his list of in app ID’s will be used for testing in Unity Editor. Due to the async nature of creating native in app api objects, this will also be used on all platforms until the native object has been created.
		inAppPurchaseDesc.Editor_InAppIDs = iap;
		//The preffered Window platform API to use.
		inAppPurchaseDesc.WinRT_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;
		//A list of windows in app ID’s, used only if the Windows Store API is used
		inAppPurchaseDesc.WinRT_MicrosoftStore_InAppIDs = iap;
		//The preffered Windows Phone 8 platform API to use
		inAppPurchaseDesc.WP8_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;
		//A list of windows phone in app ID’s, used only if the Windows Phone Store API is used
		inAppPurchaseDesc.WP8_MicrosoftStore_InAppIDs = iap;
		//The preffered BlackBerry 10 platform API to use
		inAppPurchaseDesc.BB10_InAppPurchaseAPI = InAppPurchaseAPIs.BlackBerryWorld;
		//A list of blackberry in app ID’s, used only if the BlackBerry 10 World API is used
		inAppPurchaseDesc.BB10_BlackBerryWorld_InAppIDs = iap;          
		//The preffered iOS platform API to use
		inAppPurchaseDesc.iOS_InAppPurchaseAPI = InAppPurchaseAPIs.AppleStore;
		// Every platform field gets this same array object, so IDs and prices match across stores,
		// and editing one entry changes it for all of them.
		inAppPurchaseDesc.iOS_AppleStore_InAppIDs = iap;
		inAppPurchaseDesc.iOS_AppleStore_SharedSecretKey = "YOUR_APPLE_SHARED_SECRET";
		//The preffered Android platform API to use
		inAppPurchaseDesc.Android_InAppPurchaseAPI = InAppPurchaseAPIs.GooglePlay;
		inAppPurchaseDesc.Android_GooglePlay_InAppIDs = iap;
		//Get this from your Google Play dashboard
		inAppPurchaseDesc.Android_GooglePlay_Base64Key = "YOUR_GOOGLE_PLAY_BASE64_KEY";
		//A list of Amazon in app ID’s, used only if the Amazon API is used.
		inAppPurchaseDesc.Android_Amazon_InAppIDs = iap;
		//A list of Samsung in app ID’s, used only if the Samsung API is used.
		inAppPurchaseDesc.Android_Samsung_InAppIDs = iap;
		//Used only if the Samsung API is used.
		inAppPurchaseDesc.Android_Samsung_ItemGroupID = String.Empty;
		// Init receives createdCallback. buyItem, restoreClicked and getPriceInfoClicked all use
		// InAppPurchaseManager.MainInAppAPI, so call Create before any of them.
		InAppPurchaseManager.Init(inAppPurchaseDesc, createdCallback);
	}

	/// <summary>
	/// Only starts the purchase. The reward is granted later in buyAppCallback, and only if the
	/// store reports success.
	/// </summary>
	public static void buyItem(string item){
		InAppPurchaseManager.MainInAppAPI.Buy(item, buyAppCallback);
	}

	/// <summary>
	/// Restored IDs arrive in restoreAppsCallback, which grants only the permanent items.
	/// </summary>
	public static void restoreClicked()
	{
		InAppPurchaseManager.MainInAppAPI.Restore(restoreAppsCallback);
	}
	
	public static void getPriceInfoClicked()
	{
		InAppPurchaseManager.MainInAppAPI.GetProductInfo(productInfoCallback);
	}
	
	/// <summary>
	/// Loads the scene by name, so a scene called MainDemo must be in the build.
	/// </summary>
	public static void backClicked()
	{
		Application.LoadLevel("MainDemo");
	}
	
	/// <summary>
	/// Runs when Init finishes. It asks the API for interrupted purchases and routes each one to
	/// awardInterruptedPurchases.
	/// </summary>
	public static void createdCallback(bool succeeded)
	{
		InAppPurchaseManager.MainInAppAPI.AwardInterruptedPurchases(awardInterruptedPurchases);
	}
	
	/// <summary>
	/// Grants the same rewards as buyAppCallback, branch for branch, so amounts and item handling
	/// must be changed in both. Example: an interrupted item2 purchase adds 40000 to
	/// Game.totalMoney, saves it, and refreshes the store money label if the main menu exists.
	/// </summary>
	public static void awardInterruptedPurchases(string inAppID, bool succeeded)
	{
		if (succeeded) {
			if (item1.Equals (inAppID)) {
				Game.totalMoney += 15000;
				Game.SaveMoneyInGame ();
				// A Unity object tests false when it is missing or destroyed. Outside the menu
				// scene the label update is skipped, but the saved money has already changed.
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item2.Equals (inAppID)) {
				Game.totalMoney += 40000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item3.Equals (inAppID)) {
				Game.totalMoney += 100000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item4.Equals (inAppID)) {
				Game.totalMoney += 300000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item5.Equals (inAppID)) {
				Game.totalMoney += 500000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item6.Equals (inAppID)) {
				Game.totalMoney += 5000000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			} else if (item7.Equals (inAppID)) {
				// A car purchase stores Game.premiumCarString as the data for slot 12 (item8 uses
				// 13) and then reloads the garage if one exists. The lock button is hidden only
				// when Game.currentCarIndex equals that slot.
				Game.SaveCarData (12, Game.premiumCarString);
                if (GarageManager.instance)
                {
                    GarageManager.instance.LoadCarProperties();
                }
                if (ScreenHandlerMainMenu.instance && Game.currentCarIndex == 12)
                {
                    ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
                }
			}  else if (item8.Equals (inAppID)) {
				Game.SaveCarData (13, Game.premiumCarString);
                if (GarageManager.instance)
                {
                    GarageManager.instance.LoadCarProperties();
                }
                if (ScreenHandlerMainMenu.instance && Game.currentCarIndex == 13)
                {
                    ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
                }
			} else if (item9.Equals (inAppID)) {
				// Sets and saves the ad-removal flag first, then hides the ad through AdsDemo.
				Game.adsRemoved = 1;
				Game.SaveRemoveAds ();
				AdsDemo.visibilityChangeAd(false);
			}
		}
	}
	
	public static void productInfoCallback(InAppPurchaseInfo[] priceInfos, bool succeeded)
	{
		if (succeeded)
		{
			foreach (InAppPurchaseInfo priceInfo in priceInfos)
			{
			}
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Does nothing when succeeded is false or when the ID matches no item field. Example: a
	/// successful item6 purchase adds 5000000, so a balance of 100000 becomes 5100000 before it is
	/// saved.
	/// </summary>
	public static void buyAppCallback(string inAppID, string receipt, bool succeeded)
	{
		if (succeeded)
        {
			if (item1.Equals (inAppID)) {
				Game.totalMoney += 15000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item2.Equals (inAppID)) {
				Game.totalMoney += 40000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item3.Equals (inAppID)) {
				Game.totalMoney += 100000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item4.Equals (inAppID)) {
				Game.totalMoney += 300000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item5.Equals (inAppID)) {
				Game.totalMoney += 500000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			}  else if (item6.Equals (inAppID)) {
				Game.totalMoney += 5000000;
				Game.SaveMoneyInGame ();
				if (ScreenHandlerMainMenu.instance) {
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().moneyLabel.text = Game.totalMoney.ToString ();
				}
			} else if (item7.Equals (inAppID)) {
				Game.SaveCarData (12, Game.premiumCarString);
                if (GarageManager.instance)
                {
                    GarageManager.instance.LoadCarProperties();
                }
                if (ScreenHandlerMainMenu.instance && Game.currentCarIndex == 12)
                {
                    ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
                }
			}  else if (item8.Equals (inAppID)) {
				Game.SaveCarData (13, Game.premiumCarString);
                if (GarageManager.instance)
                {
                    GarageManager.instance.LoadCarProperties();
                }
                if (ScreenHandlerMainMenu.instance && Game.currentCarIndex == 13)
                {
                    ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
                }
			} else if (item9.Equals (inAppID)) {
				Game.adsRemoved = 1;
				Game.SaveRemoveAds ();
				AdsDemo.visibilityChangeAd(false);
			}
        }
	}
	
	/// <summary>
	/// Handles only item7, item8 and item9; a money pack ID reaching this method grants nothing.
	/// </summary>
	public static void restoreAppsCallback(string inAppID, bool succeeded)
	{
		if (succeeded) {
			// Restoring a car that is already unlocked calls SaveCarData with the same slot and
			// string again.
			if (item7.Equals (inAppID)) {
				Game.SaveCarData (12, Game.premiumCarString);
                if (GarageManager.instance)
                {
                    GarageManager.instance.LoadCarProperties();
                }
                if (ScreenHandlerMainMenu.instance && Game.currentCarIndex == 12)
                {
                    ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
                }
			}  else if (item8.Equals (inAppID)) {
				Game.SaveCarData (13, Game.premiumCarString);
                if (GarageManager.instance)
                {
                    GarageManager.instance.LoadCarProperties();
                }
                if (ScreenHandlerMainMenu.instance && Game.currentCarIndex == 13)
                {
                    ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
                }
			} else if (item9.Equals (inAppID)) {
				Game.adsRemoved = 1;
				Game.SaveRemoveAds ();
				AdsDemo.visibilityChangeAd(false);
			}
		} else {
			
		}
	}
}
