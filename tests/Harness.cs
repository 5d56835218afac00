using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player in-process on its own prefs file, as `dotnet run --project player -- --prefs F` does.</summary>
public class Harness : IDisposable
{
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	public Player Player;
	public string StartOutput;

	public Harness Start(string leaderboard = null, int seed = 1)
	{
		Player = new Player(PrefsFile, leaderboard, seed);
		StartOutput = Player.Output;
		Assert.Equal(0, Engine.errors);
		return this;
	}

	/// <summary>Runs each command and returns all they printed; fails on any exception the game threw.</summary>
	public string Run(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output += Player.Run(c);
		Assert.Equal(0, Engine.errors);
		Assert.DoesNotContain("error:", output);
		return output;
	}

	public const string Hero = "Car07(Clone)";

	/// <summary>Starts on saved prefs and plays a mission from the stage select, as far as its start dialogue.</summary>
	public Harness Mission(int stage, int mission, string prefs = "", string leaderboard = null)
	{
		File.WriteAllText(PrefsFile, "i\tcurrentUnlockedMap\t" + stage + "\ni\tcurrentUnlockedMission\t" + mission +
			"\ni\tmissionChaseUnlocked\t1\ni\tmissionPursuitUnlocked\t1\n" + prefs);
		Start(leaderboard);
		Run("click MainMenuScreen BtnStageSelectScreen");
		if (mission < 14) Run("click AreaBoards/" + (stage + 1) + " BtnSelectMission AreaBoards/" + (stage + 1) + "/" + (mission + 1));
		else Run("click AreaBoards/" + (stage + 1) + (stage == 0 ? " BtnStartPoliceChaseLevel" : " BtnStartPursuitLevel"));
		Run("wait 0.5");
		return this;
	}

	/// <summary>Two taps: the full line, then the end of the camera orbit; the game runs.</summary>
	public Harness Begin()
	{
		Run("tap 100 100", "tap 100 100");
		return this;
	}

	/// <summary>The value `show` prints for one object.</summary>
	public string Shown(string path)
	{
		foreach (string line in Run("show " + path).Split('\n'))
			if (line.StartsWith(path + " = ") || line.Contains("/" + path + " = "))
				return line.Substring(line.IndexOf(" = ") + 3).TrimEnd('\r');
		return null;
	}

	public string Pref(string key)
	{
		string line = Run("prefs").Split('\n').FirstOrDefault(l => l.StartsWith(key + " = "));
		return line == null ? null : line.Substring(key.Length + 3);
	}

	public void Dispose()
	{
		if (File.Exists(PrefsFile)) File.Delete(PrefsFile);
	}
}
