/*
 * Labels an area panel with its object name and turns mission button presses into a gameplay
 * launch. Button and area object names are parsed as 1-based numbers and checked against Game's
 * unlock progress. They are then stored as Game.selectedMission and Game.selectedStage before the
 * Gameplay scene loads behind the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaSelectionScreen : MonoBehaviour 
{
	public Text areaText;
	void Awake()
	{
		if(areaText)
		{
			// Only runs when a label is assigned; an area object named 2 reads "Area 2".
			areaText.text = string.Format("Area {0}",gameObject.name);
		}
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void BtnSelectMission(GameObject mGO)
	{
		// Names are 1-based: button 3 in area 2 gives btnID 2 and areaID 1. A non-numeric name
		// makes int.Parse throw.
		int btnID = int.Parse(mGO.name)-1;
		int areaID = int.Parse(gameObject.name)-1;
		// && binds before ||, so earlier areas are fully open. With map 1 and mission 4 unlocked,
		// area 2 allows buttons 1 to 5 and area 1 allows all of them.
		if(areaID<Game.currentUnlockedMap || areaID==Game.currentUnlockedMap&&(btnID <= Game.currentUnlockedMission))
		{
			Game.selectedMission = 	btnID;	
			Game.selectedStage = areaID;
			ScreenHandlerMainMenu.instance.EnableLoadingScreen();
			Application.LoadLevel("Gameplay");
			Resources.UnloadUnusedAssets ();
		}

		// Plays even when the mission is locked and nothing loads.
		AudioManager.instance.buttonClickSound.Play();
	}

	public void BtnStartPoliceChaseLevel()
	{
		if(Game.missionChaseUnlocked==0) return;
		// The name is kept 1-based here and reduced when stored. Both endless buttons select
		// mission 14 in this area.
		int areaID = int.Parse(gameObject.name);
		Game.UnlockPoliceChaseMission (2);
		Game.selectedMission = 14;
		Game.selectedStage = areaID-1;
		ScreenHandlerMainMenu.instance.EnableLoadingScreen();
		Application.LoadLevel("Gameplay");
		AudioManager.instance.buttonClickSound.Play();
		Resources.UnloadUnusedAssets ();
	}
	public void BtnStartPursuitLevel()
	{
		if(Game.missionPursuitUnlocked==0) return;
		int areaID = int.Parse(gameObject.name);
		Game.UnlockPursuitMission (2);
		Game.selectedMission = 14;
		Game.selectedStage = areaID-1;
		ScreenHandlerMainMenu.instance.EnableLoadingScreen();
		Application.LoadLevel("Gameplay");
		AudioManager.instance.buttonClickSound.Play();
		Resources.UnloadUnusedAssets ();
	}
}
