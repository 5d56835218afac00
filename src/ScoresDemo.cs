/*
 * Sends scores to Reign's ScoreManager and fills a LeaderboardScreen's social rows from the
 * replies, on one persistent object that Create makes. Board numbers become service IDs, so 2
 * gives "leaderboard2". A report asks for that board again at once, without waiting for the
 * report's callback. Each request asks for as many scores as the screen has rows. The reply fills
 * whichever screen the latest request stored.
 */
using UnityEngine;
using Reign;

/// <summary>
/// Native leaderboards: reports endless-mode scores and fills the social list with them.
/// Leaderboard 1 is the chase board and 2 the pursuit board.
/// </summary>
public class ScoresDemo : MonoBehaviour
{
	public static ScoresDemo singleton;
	LeaderboardScreen requestingScreen;

	public static ScoresDemo Create()
	{
		if (singleton == null)
		{
			GameObject scoresGO = new GameObject();
			singleton = scoresGO.AddComponent<ScoresDemo>();
			singleton.name = "ScoresDemo";
			DontDestroyOnLoad(singleton);
		}
		return singleton;
	}

	static string LeaderboardID(int leaderboard)
	{
		return "leaderboard" + leaderboard;
	}

	public void ReportScoreButton_Clicked(int leaderboard, int score, LeaderboardScreen screen)
	{
		ScoreManager.ReportScore(LeaderboardID(leaderboard), score, reportScoreCallback);
		requestScoreButton_Clicked(leaderboard, screen);
	}

	public void requestScoreButton_Clicked(int leaderboard, LeaderboardScreen screen)
	{
		requestingScreen = screen;
		ScoreManager.RequestScores(LeaderboardID(leaderboard), 0, screen.socialEntries.Length, requestScoresCallback);
	}

	public void ShowLeaderboardsButton_Clicked()
	{
		ScoreManager.ShowNativeScoresPage(LeaderboardID(1), showNativePageCallback);
	}

	void reportScoreCallback(bool succeeded, string errorMessage)
	{
		if (!succeeded)
			Debug.LogError(errorMessage);
	}

	void requestScoresCallback(LeaderboardScore[] scores, bool succeeded, string errorMessage)
	{
		// A failed request, or a missing screen, leaves every row as it was. Otherwise rows past
		// the returned scores are blanked: with 3 scores and 5 rows, rows 1 to 3 get rank, name
		// and score, and rows 4 and 5 are emptied.
		if (!succeeded || requestingScreen == null)
			return;
		LBEntryStub[] entries = requestingScreen.socialEntries;
		for (int i = 0; i < entries.Length; i++)
		{
			if (i < scores.Length)
				entries[i].UpdateValue(i + 1, scores[i].UserName, scores[i].Score);
			else
				entries[i].UpdateString("", "", "");
		}
	}

	void showNativePageCallback(bool succeeded, string errorMessage)
	{
		if (!succeeded)
			Debug.LogError(errorMessage);
	}
}
