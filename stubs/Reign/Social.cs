// Stands in for the Reign plug-in's social sharing, scores and banner ads (Reign): sharing prints
// the text, a screenshot is a blank PNG, scores are kept in memory and a banner only has a
// Visible switch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Reign
{
	public enum SocialShareDataTypes { Image_PNG }

	public class SocialDesc { }

	public static class SocialManager
	{
		public static void Init(SocialDesc desc) { }
		public static void Share(byte[] data, string dataFilename, string text, string title, string desc, SocialShareDataTypes type)
		{
			Console.WriteLine("share " + text);
		}
	}

	public static class ReignServices
	{
		// A 1x1 white PNG.
		static readonly byte[] blankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
		public static void CaptureScreenShot(Action<byte[]> callback) { callback(blankPng); }
	}

	public class LeaderboardScore
	{
		public string UserName;
		public long Score;
	}

	public static class ScoreManager
	{
		static Dictionary<string, List<LeaderboardScore>> boards = new Dictionary<string, List<LeaderboardScore>>();
		public static string UserName = "Me";

		/// <summary>
		/// Every report is added as a new row under the one fixed UserName, so repeated reports
		/// fill several rows. Game Center and Google Play keep one best score per player instead.
		/// </summary>
		public static void ReportScore(string leaderboardID, long score, Action<bool, string> callback)
		{
			List<LeaderboardScore> board;
			if (!boards.TryGetValue(leaderboardID, out board)) boards[leaderboardID] = board = new List<LeaderboardScore>();
			board.Add(new LeaderboardScore { UserName = UserName, Score = score });
			callback(true, null);
		}

		public static void RequestScores(string leaderboardID, int offset, int range, Action<LeaderboardScore[], bool, string> callback)
		{
			List<LeaderboardScore> board;
			if (!boards.TryGetValue(leaderboardID, out board)) board = new List<LeaderboardScore>();
			callback(board.OrderByDescending(s => s.Score).Skip(offset).Take(range).ToArray(), true, null);
		}

		public static void ShowNativeScoresPage(string leaderboardID, Action<bool, string> callback)
		{
			Console.WriteLine("scores page " + leaderboardID);
			callback(true, null);
		}
	}

	public class AdDesc { }

	public class Ad
	{
		bool visible;
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value) return;
				visible = value;
				Console.WriteLine(visible ? "banner shown" : "banner hidden");
			}
		}
	}

	public static class AdManager
	{
		public static Ad CreateAd(AdDesc desc, Action<bool> createdCallback)
		{
			Ad ad = new Ad();
			createdCallback(true);
			return ad;
		}
	}
}
