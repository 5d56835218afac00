/*
 * Holds the game's progress and settings in static fields and copies them to and from PlayerPrefs.
 * LoadGameSettings reads each key with the field's current value as the fallback, so an absent key
 * leaves that field as it was. SaveGameSettings writes most fields back, and the smaller Save
 * methods persist one field each. Per-car data, per-mission stars and per-map level counts live
 * only in PlayerPrefs, under keys built from a prefix and numbers. SetState also passes the new
 * state on to the GameManager instance.
 */
using UnityEngine;

/*Script of game settings*/
public class Game
{
	public static float timeScaleInGame=1;               //Timescale of game
	public static GameState gameState;					//Current game state
	public static GameState lastState;					//Last game state
	public static GameScreens currentScreen;				//Current menu screen visibile
	public static GameScreens lastScreen;				//Last previous menu screen visibile
	public static int currentCarIndex;

	public static int highScore;						//Highest score for the endless mode
	public static int ratedGame;						//Rate the game
	
	public static int currentUnlockedMap;				//Number of maps that the user has unlocked
	public static int currentUnlockedMission;			//number of missions to the next map that the user has unlocked
	public static int missionChaseUnlocked;				//status of unlocked maps
	public static int missionPursuitUnlocked;			//status of unlocked maps
	public static int selectedMission; 					//Level/Mission selected by the user
	public static int selectedStage;					//selected stage chase or pursuit
	
	public static int totalStars;						//number of stars earned by the user in the level
	public static int totalMoney;						//Totla money in the vault
	public static int gamesPlayed;						//Games played
	
	public static int endlessPursuitScore;
	public static int endlessChaseScore;
	
	public static int achOne;
	public static int achTwo;
	public static int achThree;
	public static int achFour;
	public static int achFive;
	public static int adsRemoved;

	/// <summary>
	/// Returned by LoadCarData for car 0 when no entry is saved for it.
	/// </summary>
	public static string unlockedCarString="ur0011111111c00111h0g0p0w0";			//unlocked cars in the vault
	/// <summary>
	/// Returned by LoadCarData for any car other than 0 that has no saved entry.
	/// </summary>
	public static string lockedCarString="l";									//locked cars
	public static string premiumCarString="ur0000000000c00000h0g0p0w0";			//premium cars

	/// <summary>
	/// ResetSettings restores 1, and LoadGameSettings keeps the current value when no key is saved.
	/// </summary>
	public static int musicMuted=1;										//music status off/on [0/1]
		
	public static void ResetSettings()									//Reset all settings
	{
		// Wipes every key, including car, star and map entries that are not reset in memory here.
		// The fields are then zeroed and written back, so the main keys exist again. ratedGame and
		// adsRemoved keep their in-memory values, and SaveGameSettings writes adsRemoved back.
		PlayerPrefs.DeleteAll();
		currentCarIndex = 0;
		highScore = 0;                                    
		totalMoney = 0;
		currentUnlockedMap = 0;
		currentUnlockedMission = 0;
		totalStars = 0;
		gamesPlayed=0;
		endlessPursuitScore=0;
		endlessChaseScore=0;
		achOne=0;
		achTwo=0;
		achThree=0;
		achFour=0;
		achFive=0;
		musicMuted=1;
		missionChaseUnlocked=0;
		missionPursuitUnlocked=0;
		SaveGameSettings();
	}
	
	public static void SaveGameSettings()             //Save game settings
	{
		PlayerPrefs.SetInt("currentCarIndex", currentCarIndex);
		PlayerPrefs.SetInt("highScore", highScore);
		PlayerPrefs.SetInt("totalMoney", totalMoney);
		PlayerPrefs.SetInt("currentUnlockedMap", currentUnlockedMap);
		PlayerPrefs.SetInt("currentUnlockedMission", currentUnlockedMission);
		PlayerPrefs.SetInt("totalStars", totalStars);
		PlayerPrefs.SetInt("musicMuted",musicMuted);
		PlayerPrefs.SetInt("gamesPlayed",gamesPlayed);
		PlayerPrefs.SetInt("endlessPursuitScore",endlessPursuitScore);
		PlayerPrefs.SetInt("endlessChaseScore",endlessChaseScore);
		PlayerPrefs.SetInt("achOne",achOne);
		PlayerPrefs.SetInt("achTwo",achTwo);
		PlayerPrefs.SetInt("achThree",achThree);
		PlayerPrefs.SetInt("achFour",achFour);
		PlayerPrefs.SetInt("achFive",achFive);
		PlayerPrefs.SetInt("adsRemoved",adsRemoved);
		PlayerPrefs.SetInt("missionChaseUnlocked",missionChaseUnlocked);
		PlayerPrefs.SetInt("missionPursuitUnlocked",missionPursuitUnlocked);
	}
	
	public static void LoadGameSettings()            //Loas game settings
	{		
    	// Each read passes the field's current value as the default, so calling this before any
    	// save keeps the static initial values.
    	currentCarIndex = PlayerPrefs.GetInt("currentCarIndex", currentCarIndex);
		highScore = PlayerPrefs.GetInt("highScore", highScore);
		totalMoney = PlayerPrefs.GetInt("totalMoney", totalMoney);
		currentUnlockedMap = PlayerPrefs.GetInt("currentUnlockedMap", currentUnlockedMap);
		currentUnlockedMission = PlayerPrefs.GetInt("currentUnlockedMission", currentUnlockedMission);
		totalStars = PlayerPrefs.GetInt("totalStars", totalStars);
		musicMuted = PlayerPrefs.GetInt("musicMuted",musicMuted);
		gamesPlayed = PlayerPrefs.GetInt("gamesPlayed",gamesPlayed);
		endlessPursuitScore = PlayerPrefs.GetInt("endlessPursuitScore",endlessPursuitScore);
		endlessChaseScore = PlayerPrefs.GetInt("endlessChaseScore",endlessChaseScore);
		achOne = PlayerPrefs.GetInt("achOne",achOne);
		achTwo = PlayerPrefs.GetInt("achTwo",achTwo);
		achThree = PlayerPrefs.GetInt("achThree",achThree);
		achFour = PlayerPrefs.GetInt("achFour",achFour);
		achFive = PlayerPrefs.GetInt("achFive",achFive);
		adsRemoved = PlayerPrefs.GetInt("adsRemoved",adsRemoved);
		missionChaseUnlocked = PlayerPrefs.GetInt("missionChaseUnlocked",missionChaseUnlocked);
		missionPursuitUnlocked = PlayerPrefs.GetInt("missionPursuitUnlocked",missionPursuitUnlocked);
		ratedGame = PlayerPrefs.GetInt("ratedGame",ratedGame);
	}

	public static void SaveCarData(int carID, string carData) 		//Save a specific car
	{
		PlayerPrefs.SetString("heroCar" + carID, carData);
	}
	
	public static string LoadCarData(int carID) 					//Loas specific car
	{
		// Car 0 falls back to unlockedCarString and every other id to lockedCarString; a saved
		// entry overrides either.
		return PlayerPrefs.GetString("heroCar" + carID, carID == 0 ? unlockedCarString : lockedCarString);
	}
	
	public static void SaveStarValue(int area, int mission, int stars)	//Add stars to total score
	{
		// The key is the prefix followed by the area and then the mission, so area 2, mission 3
		// gives stars23.
		int starValue = PlayerPrefs.GetInt("stars" + area + mission, 0);
		// Only a better result counts. With 1 star saved and 3 earned, totalStars grows by 2 and 3
		// is stored; an equal or lower result changes nothing. totalStars is not persisted here,
		// so SaveStarsInGame or SaveGameSettings must follow.
		if(stars > starValue)
		{
			totalStars += stars - starValue;
			starValue = stars;
			PlayerPrefs.SetInt("stars" + area + mission, starValue);
		}
	}
	
	public static int LoadStarValue(int area, int mission)
	{
		return PlayerPrefs.GetInt("stars" + area + mission, 0);
		
	}
	
	public static void AddMoneyToVault(int money)
	{
		// Changes memory only, and a negative amount subtracts; SaveMoneyInGame or
		// SaveGameSettings persists the total.
		totalMoney += money;
	}
	
	public static void SetState(GameState mGameState)
	{
		// The old state moves into lastState before it is overwritten. GameManager.instance is
		// read without a check, so it must exist when this runs.
		lastState = gameState;
		gameState = mGameState;
		GameManager.instance.gameState = mGameState;
	}
	
	public static void SaveCarIndexValue()
	{
		PlayerPrefs.SetInt("currentCarIndex", currentCarIndex);
	}

	internal static void SaveGamesPlayed()
	{
		PlayerPrefs.SetInt("gamesPlayed", gamesPlayed);
	}

	internal static void SaveMusicStatus()
	{
		PlayerPrefs.SetInt("musicMuted", musicMuted);
	}

	/// <summary>
	/// The status defaults to 1; any value passed is stored in memory and saved at once.
	/// </summary>
	internal static void UnlockPursuitMission(int mUnlockStatus=1)
	{
		missionPursuitUnlocked = mUnlockStatus;
		PlayerPrefs.SetInt("missionPursuitUnlocked", missionPursuitUnlocked);
	}

	internal static void UnlockPoliceChaseMission(int mUnlockStatus=1)
	{
		missionChaseUnlocked = mUnlockStatus;
		PlayerPrefs.SetInt("missionChaseUnlocked", missionChaseUnlocked);
	}

	internal static void SetMaxUnlockedMapLevels(int map)
	{		
		// The stored count only rises: it becomes selectedMission when that is larger than the
		// saved value, so selectedMission must be set first.
		PlayerPrefs.SetInt ("maxLevelsMap" + map, Mathf.Max (GetMaxUnlockedMapLevels (map), selectedMission));
	}

	internal static int GetMaxUnlockedMapLevels(int map)
	{
		// A map with no saved entry returns 0.
		return PlayerPrefs.GetInt ("maxLevelsMap" + map);
	}
	internal static void SaveCurrentUnlockedMap()
	{
		PlayerPrefs.SetInt("currentUnlockedMap", currentUnlockedMap);
	}

	public static void SaveRatedGame(int rtdGame)
	{
		ratedGame = rtdGame;
		PlayerPrefs.SetInt("ratedGame", rtdGame);
	}
	public static void SaveStarsInGame()
	{
		PlayerPrefs.SetInt("totalStars", totalStars);
	}
	public static void SaveMoneyInGame()
	{
		PlayerPrefs.SetInt("totalMoney", totalMoney);
	}

	public static void SaveRemoveAds()
	{
		PlayerPrefs.SetInt("adsRemoved", adsRemoved);
	}
}
