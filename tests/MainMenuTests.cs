/*
 * Drives the main menu through a Harness that can seed a prefs file, start the scene and replay
 * text commands (click, key, wait, mouseup, active, where), and the assertions compare the text
 * those commands print. Each test owns its Harness in a using block, so it is disposed before the
 * next test. A prefs file written before Start is what the menu sees at startup, and results are
 * read back as on-screen text (Shown) or as stored keys (Pref).
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void StartShowsSavedMoneyAndStarsPlaysMusicAndCreatesHelpers()
	{
		using (Harness h = new Harness())
		{
			// Each line holds a type letter, a key and a value separated by tabs.
			File.WriteAllText(h.PrefsFile, "i\ttotalMoney\t1234\ni\ttotalStars\t7\n");
			h.Start();
			Assert.Contains("play mainMenuMusic", h.StartOutput);
			Assert.Equal("1234", h.Shown("MainMenuScreen/Money"));
			Assert.Equal("7", h.Shown("MainMenuScreen/Stars"));
			foreach (string helper in new[] { "ScoresDemo", "AdsDemo", "InterstitialAdDemo", "IAPDemo", "SocialDemo", "Chartboost" })
				Assert.Equal("true\n", h.Run("active " + helper));
		}
		// With no prefs file written, both counters must show zero.
		using (Harness h = new Harness().Start())
		{
			Assert.Equal("0", h.Shown("MainMenuScreen/Money"));
			Assert.Equal("0", h.Shown("MainMenuScreen/Stars"));
		}
	}

	[Fact]
	public void EachMenuButtonOpensItsScreenAndEscapeReturnsToTheMenu()
	{
		using (Harness h = new Harness().Start())
		{
			string[][] screens = {
				new[] { "BtnSettingScreen", "SettingsScreen" }, new[] { "BtnGarageScreen", "GarageScreen" },
				new[] { "BtnStageSelectScreen", "LevelSelectScreen" }, new[] { "BtnLeaderboardScreen", "LeaderboardScreen" },
				new[] { "BtnStoreScreen", "StoreScreen" } };
			foreach (string[] s in screens)
			{
				// The wait lets the screen switch finish, and each active query prints one true or
				// false line in the order asked.
				h.Run("click MainMenuScreen " + s[0], "wait 0.2");
				Assert.Equal("true\nfalse\n", h.Run("active " + s[1], "active MainMenuScreen"));
				h.Run("key Escape", "wait 0.2");
				Assert.Equal("false\ntrue\n", h.Run("active " + s[1], "active MainMenuScreen"));
			}
			// Escape on the bare menu opens the quit dialog, and the longer wait lets its panel
			// reach full scale, which is checked next.
			h.Run("key Escape", "wait 0.5");
			Assert.Equal("true\n", h.Run("active QuitScreen"));
			Assert.Equal(Vector3.one, Player.Find("QuitScreen/Panel").transform.localScale);
			// A second Escape closes the dialog, and a third reopens it so the quit button can be
			// clicked.
			h.Run("key Escape");
			Assert.Equal("false\n", h.Run("active QuitScreen"));
			h.Run("key Escape");
			Assert.Contains("quit", h.Run("click QuitScreen BtnQuitGame"));
			Assert.True(h.Player.Quit);
		}
	}

	[Fact]
	public void EscapeClosesTheTopPopupBeforeTheScreen()
	{
		using (Harness h = new Harness().Start())
		{
			// Escape must close only the topmost popup here, so GetStars goes away while
			// GarageScreen stays active.
			h.Run("click MainMenuScreen BtnGarageScreen", "wait 0.5", "click GarageScreen BtnEnableGetStarsFrame");
			Assert.Equal("true\n", h.Run("active GetStars"));
			h.Run("key Escape");
			Assert.Equal("false\ntrue\n", h.Run("active GetStars", "active GarageScreen"));
			// When no video ad is ready, the watch button opens the NoVideoAds popup, and the same
			// top-first Escape rule applies.
			h.Run("click MainMenuScreen BtnStoreScreen", "click StoreScreen ButtonWatchVideoAd");
			h.Run("key Escape");
			Assert.Equal("false\ntrue\n", h.Run("active StoreScreen/NoVideoAds", "active StoreScreen"));
		}
	}

	[Fact]
	public void SettingsToggleSavesMusicAndMovesKnobs()
	{
		using (Harness h = new Harness().Start())
		{
			h.Run("click MainMenuScreen BtnSettingScreen", "wait 0.1");
			Assert.Contains("play buttonClickSound (muted)", h.Run("click SettingsScreen ToggleMusicButton"));
			// Muted music is saved as -1 and unmuted as 1, and restarting the harness proves the
			// saved value is read at startup.
			Assert.Equal("-1", h.Pref("musicMuted"));
			Assert.StartsWith("play mainMenuMusic (muted)", h.Start().StartOutput);
			h.Run("click MainMenuScreen BtnSettingScreen", "wait 0.1");
			// A knob in its off position sits at x = -20.
			Assert.StartsWith("-20.00 ", h.Run("where MusicKnob"));
			h.Run("click SettingsScreen ToggleMusicButton");
			Assert.Equal("1", h.Pref("musicMuted"));
			h.Run("click SettingsScreen ToggleSoundButton", "click SettingsScreen ToggleQualitySettingButton");
			Assert.StartsWith("-20.00 ", h.Run("where SoundKnob"));
			Assert.StartsWith("-20.00 ", h.Run("where QualityKnob"));
			Assert.Contains("open https://www.facebook.com/", h.Run("click SettingsScreen BtnFacebook"));
			Assert.Contains("open https://twitter.com/", h.Run("click SettingsScreen BtnTwitter"));
			Assert.Contains("open https://play.google.com/store/search", h.Run("click SettingsScreen BtnMoreGames"));
			Assert.Contains("open https://play.google.com/store/apps/details", h.Run("click SettingsScreen BtnRateGame"));
			Assert.Equal("1", h.Pref("ratedGame"));
		}
	}

	[Fact]
	public void SavedSoundAndMusicKeysMuteTheTaggedSources()
	{
		using (Harness h = new Harness())
		{
			// A soundMute value of 0 mutes the button click source while missionSuccessful stays
			// audible.
			File.WriteAllText(h.PrefsFile, "i\tsoundMute\t0\n");
			h.Start();
			Assert.True(GameObject.Find("AudioManager/buttonClickSound").GetComponent<AudioSource>().mute);
			Assert.False(GameObject.Find("AudioManager/missionSuccessful").GetComponent<AudioSource>().mute);
		}
	}

	[Fact]
	public void HousesFlyTheCameraAndOpenTheirScreens()
	{
		using (Harness h = new Harness().Start())
		{
			string home = h.Run("where MainCamera");
			h.Run("mouseup House_Garage", "wait 3");
			// Three seconds is enough for the fly-over to reach the garage camera position (30, 0,
			// -22).
			Assert.StartsWith("30.00 0.00 -22.00", h.Run("where MainCamera"));
			Assert.Equal("true\nfalse\n", h.Run("active GarageScreen", "active Houses"));
			h.Run("key Escape", "wait 4");
			// The return flight must land exactly on the printed starting position.
			Assert.Equal(home, h.Run("where MainCamera"));
			Assert.Equal("true\ntrue\n", h.Run("active Houses", "active MainMenuScreen"));
			h.Run("mouseup BTN_Levels", "wait 4");
			Assert.Equal("true\nfalse\n", h.Run("active LevelSelectScreen", "active MainMenuObjects"));
			h.Run("key Escape", "wait 4");
			// The command output and the loaded level name are joined, so the check passes if
			// either one carries Gameplay.
			Assert.Contains("Gameplay", h.Run("mouseup House_Play") + Application.loadedLevelName);
		}
	}

	[Fact]
	public void MenuCarWearsTheChosenPaintAndAreaRowMovesPerButton()
	{
		using (Harness h = new Harness())
		{
			// The saved heroCar0 string is expected to give the menu car a yellow body.
			File.WriteAllText(h.PrefsFile, "s\theroCar0\tur0011111111c00111h10g2p2w0\n");
			h.Start();
			Material body = StuffHolder.instance.carObject.transform.Find("Car_Body").GetComponent<MeshRenderer>().sharedMaterial;
			Assert.Equal(Color.yellow, body.GetColor("_Color"));
			// Each arrow shifts the row by 65 units, so Right then Left puts AreaHouse1 back at 0.
			h.Run("click AreaHouses RightBtn", "wait 1");
			Assert.StartsWith("-65.00 ", h.Run("where AreaHouse1"));
			h.Run("click AreaHouses LeftBtn", "wait 1");
			Assert.StartsWith("0.00 ", h.Run("where AreaHouse1"));
		}
	}

	[Fact]
	public void ResetClearsEverySavedKeyWritesResetValuesAndShares()
	{
		using (Harness h = new Harness())
		{
			File.WriteAllText(h.PrefsFile, "i\ttotalMoney\t1234\ni\tstars03\t3\ni\tratedGame\t1\n");
			h.Start();
			// Reset deletes every key, so stars03 becomes null, writes reset values (money 0,
			// music unmuted as 1) and prints a share command.
			string output = h.Run("click MainMenuScreen BtnResetSettings", "wait 0.2");
			Assert.Contains("share ", output);
			Assert.Equal("0", h.Shown("MainMenuScreen/Money"));
			Assert.Equal("0", h.Pref("totalMoney"));
			Assert.Equal("1", h.Pref("musicMuted"));
			Assert.Null(h.Pref("stars03"));
			// Only the first 30 characters of the game URL are compared.
			Assert.Contains(StoreVariables.gameURL.Substring(0, 30), h.Run("click MainMenuScreen BtnSocialShare"));
		}
	}
}
