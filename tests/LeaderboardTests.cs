/*
 * Runs a local leaderboard server on a free loopback port for each test and points the player at
 * it through Start's leaderboard URL. OtherPlayer posts scores from made-up devices in the same
 * request form the game sends. The tests then check ranks, paging, switching between the two
 * boards and saving the name, the screen with no server, and endless score submission.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

public class LeaderboardTests : IDisposable
{
	readonly int port = FreePort();
	readonly LeaderboardServer server;
	string Url { get { return "http://127.0.0.1:" + port + "/velrinor"; } }

	public LeaderboardTests()
	{
		server = new LeaderboardServer(port);
		server.Start();
	}

	public void Dispose() { server.Stop(); }

	static int FreePort()
	{
		// Port 0 lets the system pick a free port; stopping the listener frees it for the server,
		// or, in the no-server test, leaves nothing listening on it.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}

	/// <summary>Another device sends its score, as the game's board does.</summary>
	void OtherPlayer(string device, int board, int score)
	{
		// The board number is appended to the request id; the tests use 1 and 2 for the two
		// boards.
		string request = "{\"gameid\":\"YOUR_GAME_ID\",\"data\":{\"request_id\":\"YOUR_GAME_ID" + board + "\",\"deviceId\":\"" + device +
			"\",\"request\":{\"type\":\"update and send score\",\"data\":{\"score\":\"" + score + "\"}}}}";
		using (HttpClient c = new HttpClient())
			c.PostAsync(Url + "/sendscoreapi/parse", new FormUrlEncodedContent(new Dictionary<string, string> { { "request", request } })).Result.EnsureSuccessStatusCode();
	}

	[Fact]
	public void BoardShowsRanksPagesSwitchesAndSavesTheName()
	{
		// Seven devices score 100 to 700 on board 1, and one scores 50 on board 2.
		for (int i = 1; i <= 7; i++) OtherPlayer("device" + i, 1, 100 * i);
		OtherPlayer("device9", 2, 50);
		using (Harness h = new Harness().Start(Url))
		{
			h.Run("wait 0.2", "click MainMenuScreen BtnLeaderboardScreen", "wait 0.2");
			Assert.Equal("1", h.Shown("GlobalList/Entry1/Rank"));
			Assert.Equal("Player device", h.Shown("GlobalList/Entry1/Name"));
			Assert.Equal("700", h.Shown("GlobalList/Entry1/Score"));
			// The player's own entry shows on the first page as Me, while the rank label puts it
			// 8th, behind the seven scores.
			Assert.Equal("Me", h.Shown("GlobalList/Entry5/Name"));
			Assert.Equal("Rank - 8", h.Shown("LeaderboardScreen/Rank"));
			h.Run("click LeaderboardScreen DownArrow", "wait 0.1");
			// DownArrow pages to start at rank 5, which puts rank 8, Me, in the fourth row.
			Assert.Equal("5", h.Shown("GlobalList/Entry1/Rank"));
			Assert.Equal("Me", h.Shown("GlobalList/Entry4/Name"));
			h.Run("click LeaderboardScreen UpArrow", "wait 0.1");
			Assert.Equal("1", h.Shown("GlobalList/Entry1/Rank"));
			// Switching boards shows the single 50, with the player ranked 2.
			h.Run("click LeaderboardScreen ToggleChasePursuitLeaderboard", "wait 0.1");
			Assert.Equal("50", h.Shown("GlobalList/Entry1/Score"));
			Assert.Equal("Rank - 2", h.Shown("LeaderboardScreen/Rank"));
			h.Run("click LeaderboardScreen BtnEditNameLeaderboard");
			Assert.StartsWith("\"Player ", h.Shown("EditScreen/Name"));
			h.Run("type EditScreen/Name Night Driver", "type EditScreen/Email driver@example.com", "click EditScreen ButtonLogin", "wait 0.1");
			Assert.Equal("Night Driver", VelrinorBoard.PlayerName);
			Assert.Equal("driver@example.com", VelrinorBoard.EmailId);
			Assert.Contains("scores page leaderboard1", h.Run("click LeaderboardScreen OnMoreButtonPressed"));
			// Starting the player again on the same prefs file keeps the edited name and email.
			h.Start(Url).Run("wait 0.1", "click MainMenuScreen BtnLeaderboardScreen", "wait 0.2", "click LeaderboardScreen BtnEditNameLeaderboard");
			Assert.Equal("\"Night Driver\"", h.Shown("EditScreen/Name"));
			Assert.Equal("driver@example.com", VelrinorBoard.EmailId);
		}
		// A second harness with a new prefs file finds the saved name on the server's board.
		using (Harness h = new Harness().Start(Url))
		{
			h.Run("wait 0.1", "click MainMenuScreen BtnLeaderboardScreen", "wait 0.2", "click LeaderboardScreen DownArrow", "wait 0.1");
			Assert.Contains("Name = Night Driver\n", h.Run("show GlobalList"));
		}
	}

	[Fact]
	public void WithoutAServerTheScreenStaysAsItWas()
	{
		// A fresh free port has nothing listening, so requests fail and the screen's texts stay
		// empty.
		using (Harness h = new Harness().Start("http://127.0.0.1:" + FreePort() + "/velrinor"))
		{
			h.Run("click MainMenuScreen BtnLeaderboardScreen", "wait 0.2");
			Assert.Equal("", h.Shown("GlobalList/Entry1/Rank"));
			Assert.Equal("", h.Shown("LeaderboardScreen/Rank"));
			h.Run("click LeaderboardScreen DownArrow", "wait 0.1");
			Assert.Equal("", h.Shown("GlobalList/Entry1/Name"));
		}
	}

	[Fact]
	public void EndlessScoreIsSubmittedAndReportedToTheSocialList()
	{
		// Endless pursuit, stage 1 mission 14, submits 60 after the 61 s run, and the leaderboard
		// screen opens with the player first.
		using (Harness h = new Harness().Mission(1, 14, "", Url).Begin())
		{
			h.Run("wait 61");
			Assert.Equal("true\n", h.Run("active LeaderboardScreen"));
			Assert.Equal("60", h.Shown("GlobalList/Entry1/Score"));
			Assert.Equal("Me", h.Shown("GlobalList/Entry1/Name"));
			Assert.Equal("60", h.Pref("endlessPursuitScore"));
			h.Run("click LeaderboardScreen ButtonSocialClicked");
			Assert.Equal("60", h.Shown("SocialList/Entry1/Score"));
		}
	}
}
