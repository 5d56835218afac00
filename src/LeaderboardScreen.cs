/*
 * Serves either as the main-menu leaderboard or as end-of-level results, picked by
 * MAIN_MENU_SCREEN. In gameplay, Start fills time, cash and drops from the gameplay singletons,
 * keeps the best endless time, banks the cash and saves. In the menu it loads the chase board
 * instead. chaseLeaderboardShown decides which board the arrows page through and the toggle flips
 * it. The social and global buttons swap list containers and their indicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardScreen : MonoBehaviour 
{
	int startIndex;
	int endIndex;

	public LBEntryStub[] socialEntries;
	public LBEntryStub[] globalEntries;
	public GameObject socialBtnIndicator;
	public GameObject globalBtnIndicator;

	public Text rankText;
	public Text levelTimeText;
	public Text cashEarnedText;
	public Text dropsMadeText;

	/// <summary>
	/// True on the main-menu copy; false makes Start read results from GameTimer and
	/// ScoreVelrinorManager.
	/// </summary>
	public bool MAIN_MENU_SCREEN;
	/// <summary>
	/// Chooses chase (board 0) or pursuit (board 1) for the arrows and the toggle.
	/// </summary>
	public bool chaseLeaderboardShown = true;

	public LBEditScreen editScreen;

	void Awake()
	{
	}

	void Start () 
	{
		if(!MAIN_MENU_SCREEN)
		{ 
			// No editing of score in main menu
			int tempTime = Mathf.RoundToInt(GameTimer.instance.TotalTimeInLevel);
			float tempCash = ScoreVelrinorManager.instance.moneyEarned;

			cashEarnedText.text = string.Format("{0} $",tempCash);

			levelTimeText.text = tempTime.ToString ();
			dropsMadeText.text = ScoreVelrinorManager.instance.chkPointCount.ToString ();
		
			if (LevelsMissionManager.instance.currentStage == 0) {
			
				Game.endlessChaseScore = Mathf.Max (Game.endlessChaseScore, tempTime);
			} else if (LevelsMissionManager.instance.currentStage == 1) {
			
				Game.endlessPursuitScore = Mathf.Max (Game.endlessPursuitScore, tempTime);
			}
			// Earned cash is banked and settings saved each time this screen starts in gameplay.
			Game.AddMoneyToVault (ScoreVelrinorManager.instance.moneyEarned);

			Game.SaveGameSettings ();
		}
		else
		{
			// Showing CHASE Gameover screen as default call from Main Menu
			chaseLeaderboardShown = true;
			LoadEndlessChaseLeaderboard ();
		}
		InitList ();
	}

	internal void UpdateRankText(string mRank)
	{
		rankText.text = mRank;
	}

	void InitList()
	{
		globalEntries [0].transform.parent.gameObject.SetActive (true);
		HighlightGlobalBtnIndicator ();
	}

	void RefreshList()
	{
	}

	public void DownArrow()
	{
		// The third argument is true for down and false for up; the board index follows
		// chaseLeaderboardShown.
		if(chaseLeaderboardShown)
			VelrinorBoard.instance.fetchNextScore (this,0,true);
		else
			VelrinorBoard.instance.fetchNextScore(this,1,true);
	}

	public void UpArrow()
	{
		if(chaseLeaderboardShown)
			VelrinorBoard.instance.fetchNextScore (this,0,false);
		else
			VelrinorBoard.instance.fetchNextScore(this,1,false);
	}
	
	public void OnBackButtonPressed()
	{
		ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
		gameObject.SetActive(false);
		StuffHolder.instance.EnableEnvironment();
	}
	
	public void OnMoreButtonPressed()
	{
		ScoresDemo.singleton.ShowLeaderboardsButton_Clicked ();
	}

	public void ButtonSocialClicked()
	{
		socialEntries [0].transform.parent.gameObject.SetActive (true);
		globalEntries [0].transform.parent.gameObject.SetActive (false);
		HighlightSocialBtnIndicator ();
	}

	public void BtnGlobalClicked()
	{
		socialEntries [0].transform.parent.gameObject.SetActive (false);
		globalEntries [0].transform.parent.gameObject.SetActive (true);
		HighlightGlobalBtnIndicator ();
	}

	void HighlightSocialBtnIndicator()
	{
		socialBtnIndicator.SetActive (true);
		globalBtnIndicator.SetActive (false);
	}

	void HighlightGlobalBtnIndicator()
	{
		socialBtnIndicator.SetActive (false);
		globalBtnIndicator.SetActive (true);
	}

	public void ButtonRestart()
	{
		ScreenHandlerGameplay.instance.EnableLoadingScreen ();
		// Reloads the current scene by its build index after showing the loading screen.
		Application.LoadLevel(Application.loadedLevel);
		AudioManager.instance.buttonClickSound.Play();
		Resources.UnloadUnusedAssets ();
	}
	
	public void ButtonQuit()
	{
		ScreenHandlerGameplay.instance.EnableGameQuitScreen();
	}
	
	public void ButtonMainMenu()
	{
		ScreenHandlerGameplay.instance.EnableLoadingScreen();
		Application.LoadLevel("MainMenu");
		AudioManager.instance.buttonClickSound.Play();
	}

	public void ToggleChasePursuitLeaderboard()
	{
		// Flips the board first, so the load below matches the new state.
		chaseLeaderboardShown = !chaseLeaderboardShown;
		if (chaseLeaderboardShown) 
		{
			LoadEndlessChaseLeaderboard ();
		} else {
			LoadEndlessPursuitLeaderboard ();
		}
	}

	public void LoadEndlessChaseLeaderboard()
	{
		// Chase passes 0 as SubmitScore's last argument and 1 to ScoresDemo; pursuit uses 1 and 2.
		VelrinorBoard.instance.SubmitScore (this, 0,0);
		ScoresDemo.singleton.requestScoreButton_Clicked (1, this);
	}
	public void LoadEndlessPursuitLeaderboard()
	{
		VelrinorBoard.instance.SubmitScore (this, 0,1);
		ScoresDemo.singleton.requestScoreButton_Clicked (2 , this);
	}
	public void BtnEditNameLeaderboard()
	{
		// Pre-fills the edit fields from VelrinorBoard's stored name and email before showing the
		// panel.
		editScreen.nameInput.text = VelrinorBoard.PlayerName;
		editScreen.emailInput.text = VelrinorBoard.EmailId;
		editScreen.gameObject.SetActive (true);
	}
}
