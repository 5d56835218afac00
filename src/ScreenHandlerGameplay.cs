/*
 * Holds the gameplay scene's screens, turns each on through its Enable method, and hides the
 * loading screen shortly after start. It also handles Escape, the Android back key, closing one
 * layer per press in a fixed priority order, or pausing during play.
 */
using UnityEngine;
using System.Collections;

public class ScreenHandlerGameplay : MonoBehaviour {

	public static ScreenHandlerGameplay instance;

	public GameObject hudScreen;
	public GameObject pauseScreen;
	public GameObject gameOverScreen;
	public GameObject loadingScreen;
	public GameObject quitScreen;
	public GameObject dialogScreen;
	public GameObject leaderBoardSCreen;
	public GameObject reviewGameScreen;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	// Use this for initialization
	IEnumerator Start () {
		// WaitForSeconds counts scaled time, so the loading screen hides after 0.5 s of game time.
		yield return new WaitForSeconds (0.5f);
		if (loadingScreen) {
			loadingScreen.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {

		// Priority: review popup, then during GameOver the more-cash panel, the leaderboard (its
		// edit screen first, else the main menu), and finally the game-over screen. Each handled
		// case returns, so one press closes one layer.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(reviewGameScreen.activeSelf)
			{
				reviewGameScreen.SetActive(false);
				return;
			}
			if(Game.gameState == GameState.GameOver)
			{
				if(gameOverScreen.GetComponent<GameoverScreen>().getMoreCashPanel.gameObject.activeSelf)
				{
					gameOverScreen.GetComponent<GameoverScreen>().getMoreCashPanel.DeactivateObject();
					return;
				}

				if(leaderBoardSCreen.activeSelf)
				{
					if(leaderBoardSCreen.GetComponent<LeaderboardScreen>().editScreen.gameObject.activeSelf)
					{
						leaderBoardSCreen.GetComponent<LeaderboardScreen>().editScreen.gameObject.SetActive(false);
					}
					else
					{
						leaderBoardSCreen.GetComponent<LeaderboardScreen>().ButtonMainMenu();
					}
					return;
				}

				if(gameOverScreen.activeSelf)
				{
					gameOverScreen.GetComponent<GameoverScreen>().ButtonMainMenu();
				}
			}
			else
			{
				// Outside GameOver, every Escape press goes to PauseGame, whatever panel is open.
				GameManager.instance.PauseGame();
			}
		}
	}

	internal void EnableGameplayHUDScreen () {
		hudScreen.SetActive (true);
	}

	internal void EnablePauseScreen () {
		pauseScreen.SetActive (true);
	}

	internal void EnableGameoverScreen () {
		gameOverScreen.SetActive (true);
	}

	internal void EnableLoadingScreen () {
		loadingScreen.SetActive (true);
		// Random.Range with ints excludes the upper bound, so any hint index from 0 to Length-1
		// can be chosen; loadingHints must not be empty.
		string mHint = GameVariables.loadingHints[Random.Range (0, GameVariables.loadingHints.Length)];
		loadingScreen.GetComponent<GarageFrameProperty>().SetTextValue(mHint);
	}

	internal void EnableLeaderboardScreen () {
		leaderBoardSCreen.SetActive (true);
	}

	internal void EnableGameQuitScreen () {
		quitScreen.SetActive (true);
	}

	internal void EnableDialogueScreen () {
		dialogScreen.SetActive (true);
	}

	void OnDestroy () {
		instance = null;
	}
}
