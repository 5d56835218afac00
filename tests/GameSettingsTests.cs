/*
 * Checks that saved progress comes back through the prefs file, and that a level's star record
 * only ever improves.
 */
using UnityEngine;
using Xunit;

public class GameSettingsTests
{
	[Fact]
	public void SavedSettingsComeBackThroughThePrefsFile()
	{
		using (Harness h = new Harness().Start())
		{
			Game.totalMoney = 1234;
			Game.totalStars = 7;
			Game.currentUnlockedMap = 1;
			Game.missionChaseUnlocked = 1;
			Game.SaveGameSettings();
			Game.totalMoney = 0;
			Game.totalStars = 0;
			Game.currentUnlockedMap = 0;
			Game.missionChaseUnlocked = 0;
			// The fields are zeroed and the same file is reopened before loading, so the asserted
			// values must come from what was saved.
			PlayerPrefs.Open(h.PrefsFile);
			Game.LoadGameSettings();
			Assert.Equal(1234, Game.totalMoney);
			Assert.Equal(7, Game.totalStars);
			Assert.Equal(1, Game.currentUnlockedMap);
			Assert.Equal(1, Game.missionChaseUnlocked);
		}
	}

	[Fact]
	public void StarValueKeepsOnlyABetterResultAndAddsTheGain()
	{
		using (Harness h = new Harness().Start())
		{
			Game.totalStars = 0;
			Game.SaveStarValue(0, 3, 1);
			Game.SaveStarValue(0, 3, 3);
			Game.SaveStarValue(0, 3, 2);
			// The 1 then 3 add 1 and 2 to the total; the later 2 is worse than the stored 3 and
			// adds nothing, so the total is 3.
			Assert.Equal(3, Game.totalStars);
			Assert.Equal(3, Game.LoadStarValue(0, 3));
			Assert.Equal(0, Game.LoadStarValue(0, 4));
		}
	}
}
