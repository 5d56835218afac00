using System;
using System.IO;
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

	/// <summary>The value `show` prints for one object.</summary>
	public string Shown(string path)
	{
		foreach (string line in Run("show " + path).Split('\n'))
			if (line.StartsWith(path + " = ") || line.Contains("/" + path + " = "))
				return line.Substring(line.IndexOf(" = ") + 3).TrimEnd('\r');
		return null;
	}

	public void Dispose()
	{
		if (File.Exists(PrefsFile)) File.Delete(PrefsFile);
	}
}
