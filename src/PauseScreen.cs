/*
 * Runs the pause menu. On enable it hides the HUD and copies the timer text, cash text and health
 * value from their singletons. On disable it turns the HUD back on through ScreenHandlerGameplay.
 * The buttons close the menu and then resume, go to the main menu or restart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public class PauseScreen : MonoBehaviour {

	public Text missionText; // Last gameplay HUD Text
	public Text timeValue;
	public Text moneyValue;
	public Slider healthSliderValue;


	// Use this for initialization
	void Start () {
		// currentMission indexes levelStartDialogue and must be in range.
		missionText.text = GameVariables.levelStartDialogue [LevelsMissionManager.instance.currentMission];
	}

	// Update is called once per frame
	void Update () {

	}

	#region Button Functions

	public void OnBackButtonPressed () {		
		this.gameObject.SetActive (false);
		AudioManager.instance.buttonClickSound.Play ();
	}

	public void BtnResumeGame () {
		// Closing first fires OnDisable, so the HUD is back on before the game resumes.
		OnBackButtonPressed ();
		GameManager.instance.ResumeGame ();
	}

	public void BtnMainMenu () {
		OnBackButtonPressed ();
		Application.LoadLevel ("MainMenu");
		ScreenHandlerGameplay.instance.EnableLoadingScreen ();
		// Time.timeScale persists across scene loads, so it is reset to Game.timeScaleInGame here.
		Time.timeScale = Game.timeScaleInGame;

	}

	public void BtnRestartGame () {
		OnBackButtonPressed ();
		ScreenHandlerGameplay.instance.EnableLoadingScreen ();
		Application.LoadLevel (Application.loadedLevelName);
		Time.timeScale = Game.timeScaleInGame;

	}

	#endregion

	void OnEnable () {
		ScreenHandlerGameplay.instance.hudScreen.SetActive (false);

		// These are snapshots taken on each enable; Update is empty, so they do not refresh while
		// the menu is open.
		timeValue.text 			= GameTimer.instance.timerText.text;
		moneyValue.text 		= HudScreen.instance.moneyLabel.text;
		healthSliderValue.value = DamageReceiver.instance.healthBar.value;
	}

	void OnDisable () {
		ScreenHandlerGameplay.instance.EnableGameplayHUDScreen ();
	}
}
