/*
 * Tests the garage, the store and stage select from the main menu. Garage writes money and stars
 * into a new prefs file, starts the player and opens the garage, and Right steps the car carousel.
 * The tests check car and upgrade prices, what is charged and saved, and store purchases and
 * rewarded videos under the ad and purchase libraries' test flags. They also check which stages
 * and missions show as locked and what starting one selects.
 */
using System.IO;
using System.Linq;
using ChartboostSDK;
using Reign;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GarageStoreTests
{
	static Harness Garage(int money, int stars)
	{
		Harness h = new Harness();
		// The prefs file must exist before Start, because Start creates the player on that file.
		File.WriteAllText(h.PrefsFile, "i\ttotalMoney\t" + money + "\ni\ttotalStars\t" + stars + "\n");
		h.Start();
		h.Run("click MainMenuScreen BtnGarageScreen", "wait 0.5");
		return h;
	}

	static void Right(Harness h, int times)
	{
		for (int i = 0; i < times; i++) h.Run("click GarageScreen BtnRightPressed");
		// One wait after all the clicks lets the carousel settle before anything is read.
		h.Run("wait 0.2");
	}

	[Fact]
	public void BrowsingShowsUnlockedCarThenStarNeedThenPrice()
	{
		using (Harness h = Garage(0, 3))
		{
			// With 3 stars, car 0 is unlocked with paint 0 open and paint 2 locked.
			Assert.Equal("false\nfalse\ntrue\n", h.Run("active LockButton", "active Paints/0/Lock", "active Paints/2/Lock"));
			Assert.Equal("10", h.Shown("GarageScreen/HealthSlider"));
			Assert.Equal("0.33", h.Shown("GarageScreen/SpeedSlider"));
			Assert.Equal("true\ntrue\n", h.Run("active HealthUpgrade", "active SpeedUpgrade"));
			Right(h, 1);
			// One step right shows a car priced at 2000 and makes index 1 current; a second step
			// shows a car that needs 6 stars.
			Assert.Equal("2000", h.Shown("CashFrame/Text"));
			Assert.Equal(1, Game.currentCarIndex);
			Assert.Equal("NCar04(Clone)", GarageManager.instance.lastCar.name);
			Right(h, 1);
			Assert.Equal("6", h.Shown("StarFrame/Text"));
			// Going left from the star-locked car returns to index 1.
			h.Run("click GarageScreen BtnLeftPressed");
			Assert.Equal(1, Game.currentCarIndex);
			h.Run("key Escape", "click MainMenuScreen BtnGarageScreen", "wait 0.5");
			// Leaving and reopening the garage still leaves exactly one GarageManager, and it is
			// active.
			Assert.Single(Engine.AllObjects(), g => g.name == "GarageManager");
			Assert.Equal("true\n", h.Run("active GarageManager"));
		}
		using (Harness h = new Harness())
		{
			File.WriteAllText(h.PrefsFile, "s\theroCar1\tur0011111111c00111h10g2p0w0.5\n");
			h.Start().Run("click MainMenuScreen BtnGarageScreen", "wait 0.5");
			// Browsing to car 1 with a saved record applies its wheel texture offset, 0.5 on x, to
			// all four wheel materials.
			Right(h, 1);
			GarageManager g = GarageManager.instance;
			foreach (Material wheel in new[] { g.wheelFLMtl, g.wheelFRMtl, g.wheelRRMtl, g.wheelRLMtl })
				Assert.Equal(new Vector2(0.5f, 0f), wheel.GetTextureOffset("_MainTex"));
		}
	}

	[Fact]
	public void PaintWheelsAndUpgradesAreBoughtAndSaved()
	{
		using (Harness h = Garage(5000, 0))
		{
			h.Run("click GarageScreen BtnApplyPaintJob 2");
			Assert.Equal("Apply paint for 500$?", h.Shown("PromptPurchase/Text"));
			h.Run("click GarageScreen ButtonUnlockCarFeature", "wait 1");
			// Paint 2 costs 500, so 5000 becomes 4500 and the body turns yellow.
			Assert.Equal("4500", h.Shown("GarageScreen/Cash"));
			Assert.Equal("false\n", h.Run("active Paints/2/Lock"));
			Assert.Equal(Color.yellow, GarageManager.instance.carBodyMtl.GetColor("_Color"));
			h.Run("click GarageScreen BtnSwitchTyres 3", "click GarageScreen ButtonUnlockCarFeature");
			h.Run("click GarageScreen BtnUpgradeSpeed", "click GarageScreen BtnUpdateValues");
			h.Run("click GarageScreen BtnUpgradeHealth", "click GarageScreen BtnUpdateValues");
			Assert.Contains("heroCar0 = ur0010111111c00011h15g1.9p2w0.29296875", h.Run("prefs"));
			// Paint, tyres, one speed and one health upgrade together take money from 5000 to
			// 2000, and the car record is saved with them.
			Assert.Contains("totalMoney = 2000", h.Run("prefs"));
			// One health upgrade raises the slider from 10 to 15.
			Assert.Equal("15", h.Shown("GarageScreen/HealthSlider"));
		}
	}

	[Fact]
	public void UpgradesStopAtTheirMaximum()
	{
		using (Harness h = Garage(100000, 0))
		{
			// 12 speed and 6 health clicks go past the limits. At the maximum the buttons hide and
			// health stops at 30, and the extra clicks charge nothing, so the spend stays at
			// 14000.
			for (int i = 0; i < 12; i++) h.Run("click GarageScreen BtnUpgradeSpeed", "click GarageScreen BtnUpdateValues");
			for (int i = 0; i < 6; i++) h.Run("click GarageScreen BtnUpgradeHealth", "click GarageScreen BtnUpdateValues");
			Assert.Equal("false\nfalse\n", h.Run("active SpeedUpgrade", "active HealthUpgrade"));
			Assert.Equal("30", h.Shown("GarageScreen/HealthSlider"));
			Assert.Equal(100000 - 14000, Game.totalMoney);
		}
	}

	[Fact]
	public void TooLittleCashAsksForMore()
	{
		using (Harness h = Garage(100, 0))
		{
			h.Run("click GarageScreen BtnApplyPaintJob 2");
			// With only 100 cash, the 500 paint opens the store prompt instead of the purchase
			// prompt.
			Assert.Equal("You need 500$ to unlock this. Get more cash?", h.Shown("PromptStore/Text"));
		}
	}

	[Fact]
	public void LockedCarIsBoughtWithCashAndStoreCarStaysUnpaid()
	{
		using (Harness h = Garage(5000, 3))
		{
			Right(h, 1);
			h.Run("click GarageScreen BtnUnlock");
			Assert.Equal("Do you want to purchase this car for 2000?", h.Shown("PromptUnlockCar/Text"));
			// Buying car 1 for 2000 takes money from 5000 to 3000 and saves a heroCar1 record.
			h.Run("click GarageScreen UnlockCarFromGarage");
			Assert.Equal("false\n", h.Run("active LockButton"));
			Assert.Contains("totalMoney = 3000", h.Run("prefs"));
			Assert.StartsWith("heroCar1 = ur", h.Run("prefs").Split('\n').First(l => l.StartsWith("heroCar1")));
			// Eleven more steps reach the store car at index 12, priced BUY. Its purchase reports
			// unpaid and leaves it locked, and restore does not unlock it either.
			Right(h, 11);
			Assert.Equal("BUY", h.Shown("CashFrame/Text"));
			Assert.Contains("buy com.velrinor.hotfoot2.car1: unpaid", h.Run("click GarageScreen BtnUnlock"));
			Assert.Equal("true\n", h.Run("active LockButton"));
			h.Run("click GarageScreen BtnRestore");
			Assert.Equal("true\n", h.Run("active LockButton"));
		}
	}

	[Fact]
	public void PaidStoreCarAndRemoveAdsTakeEffectThroughTheTestSwitch()
	{
		using (Harness h = Garage(0, 0))
		{
			// With item7 and item9 in testPaid, buying the store car and removing ads both
			// succeed; the banner hides and adsRemoved = 1 is saved.
			InAppPurchaseManager.MainInAppAPI.testPaid.Add(IAPDemo.item7);
			InAppPurchaseManager.MainInAppAPI.testPaid.Add(IAPDemo.item9);
			Right(h, 12);
			Assert.Contains("buy com.velrinor.hotfoot2.car1: paid", h.Run("click GarageScreen BtnUnlock"));
			Assert.Equal("false\n", h.Run("active LockButton"));
			Assert.Contains("banner hidden", h.Run("click GarageScreen BtnEnableStoreScreen", "click StoreScreen ButtonRemoveAds"));
			Assert.Contains("adsRemoved = 1", h.Run("prefs"));
		}
	}

	[Fact]
	public void RewardedVideosPayOnlyWhenReady()
	{
		using (Harness h = Garage(0, 0))
		{
			// With no ad ready, the garage star button and the store video button both show their
			// no-video notices and grant nothing.
			h.Run("click GarageScreen BtnAddStarsIntoInventory");
			Assert.Equal("true\n", h.Run("active GarageScreen/NoVideoAds"));
			h.Run("click GarageScreen BtnEnableStoreScreen", "wait 0.1", "click StoreScreen ButtonWatchVideoAd");
			Assert.Equal("true\n", h.Run("active StoreScreen/NoVideoAds"));
			Assert.Equal(0, Game.totalMoney + Game.totalStars);
			Advertisement.testAdReady = true;
			// Three store video clicks under different ready flags and one garage star click
			// together give 1000 cash and 1 star, and both are saved.
			h.Run("click StoreScreen ButtonWatchVideoAd");
			Chartboost.testRewardedVideoCached = Chartboost.testRewardedVideoClosedEarly = true;
			h.Run("click StoreScreen ButtonWatchVideoAd");
			Chartboost.testRewardedVideoClosedEarly = false;
			h.Run("click StoreScreen ButtonWatchVideoAd", "key Escape", "click GarageScreen BtnAddStarsIntoInventory");
			Assert.Equal("1", h.Shown("GarageScreen/Stars"));
			string prefs = h.Run("prefs");
			Assert.Contains("totalMoney = 1000", prefs);
			Assert.Contains("totalStars = 1", prefs);
		}
	}

	[Fact]
	public void StoreCarouselStaysInRangeAndBackReturnsToTheOpener()
	{
		using (Harness h = Garage(100, 0))
		{
			h.Run("click GarageScreen BtnEnableStoreScreen", "wait 0.1");
			for (int i = 0; i < 5; i++) h.Run("click StoreScreen BtnRightPressed");
			h.Run("wait 2");
			// Five right clicks leave Frames at -720 with the right button hidden, so the carousel
			// stops at its last page instead of running past it.
			Assert.StartsWith("-720.00 ", h.Run("where Frames"));
			Assert.Equal("false\n", h.Run("active StoreScreen/RightButton"));
			// An unpaid money pack leaves cash at 100.
			Assert.Contains("buy com.velrinor.hotfoot2.moneypack1: unpaid", h.Run("click StoreScreen ButtonMoneyPack1"));
			Assert.Equal("100", h.Shown("StoreScreen/Money"));
			// Back from a store opened in the garage returns to the garage.
			h.Run("click StoreScreen OnBackButtonPressed");
			Assert.Equal("false\ntrue\n", h.Run("active StoreScreen", "active GarageScreen"));
		}
	}

	[Fact]
	public void StageSelectShowsLocksAndStarsAndStartsUnlockedMissions()
	{
		using (Harness h = new Harness())
		{
			// Board paths are one-based, so AreaBoards/1/1 is stage 0 mission 0. With stars00 = 2
			// and mission 1 unlocked, mission 0 shows two stars and missions 0 and 1 are open.
			// Mission 2 and all of stage 1 are locked.
			File.WriteAllText(h.PrefsFile, "i\tstars00\t2\ni\tcurrentUnlockedMission\t1\n");
			h.Start();
			h.Run("click MainMenuScreen BtnStageSelectScreen", "wait 0.2");
			Assert.Equal("false\ntrue\nfalse\nfalse\ntrue\ntrue\n",
				h.Run("active AreaBoards/1/1/Lock", "active 1/1/Stars/Star2", "active 1/1/Stars/Star3", "active AreaBoards/1/2/Lock", "active AreaBoards/1/3/Lock", "active AreaBoards/2/1/Lock"));
			Assert.Equal("true\n", h.Run("active AreaBoards/1/15/EndlessLock"));
			h.Run("click LevelSelectScreen RightBtn", "wait 1");
			Assert.StartsWith("-849.99 ", h.Run("where AreaBoards"));
			// Clicking locked mission 3 only plays the click sound, and the locked chase button
			// prints nothing at all.
			Assert.Equal("play buttonClickSound\n", h.Run("click AreaBoards/1 BtnSelectMission AreaBoards/1/3"));
			Assert.Equal("", h.Run("click AreaBoards/1 BtnStartPoliceChaseLevel"));
			// The hint text is captured before loading; starting mission 2 of board 1 shows one of
			// the loading hints and loads Gameplay with stage 0 mission 1.
			UnityEngine.UI.Text hint = Player.Find("LoadingScreen").GetComponent<GarageFrameProperty>().textValue;
			h.Run("click AreaBoards/1 BtnSelectMission AreaBoards/1/2");
			Assert.Contains(hint.text, GameVariables.loadingHints);
			Assert.Equal("Gameplay", Application.loadedLevelName);
			Assert.Equal(0, Game.selectedStage);
			Assert.Equal(1, Game.selectedMission);
		}
	}

	[Fact]
	public void UnlockedEndlessButtonStartsMissionFourteen()
	{
		using (Harness h = new Harness())
		{
			File.WriteAllText(h.PrefsFile, "i\tmissionPursuitUnlocked\t1\ni\tmissionChaseUnlocked\t1\ni\tcurrentUnlockedMap\t1\n");
			h.Start();
			h.Run("click MainMenuScreen BtnStageSelectScreen", "wait 0.2");
			// With both endless modes and map 1 unlocked, both endless locks are off.
			Assert.Equal("false\nfalse\n", h.Run("active AreaBoards/1/15/EndlessLock", "active AreaBoards/2/15/EndlessLock"));
			h.Run("click AreaBoards/2 BtnStartPursuitLevel");
			Assert.Equal(14, Game.selectedMission);
			Assert.Equal(1, Game.selectedStage);
			// The pursuit button starts stage 1 mission 14 and raises missionPursuitUnlocked from
			// 1 to 2.
			Assert.Equal(2, Game.missionPursuitUnlocked);
		}
	}
}
