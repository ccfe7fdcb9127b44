using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the start on a fresh save folder and plays it through the player's commands.
public abstract class GameTest
{
	protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "cafe-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
		Game.Boot();
	}

	protected string Run(params string[] commands) => string.Join("\n", commands.Select(Commands.Execute));

	protected string[] Errors(int from = 0) => EngineHost.Log.Skip(from).Where(l => l.StartsWith("ERROR")).ToArray();

	// A new player's first profile, made through the menu's own window, ends on the Map.
	protected void NewProfile(string name = "Anna")
	{
		Run("wait 4", "type InputField " + name, "click CreatingProfilePanel/Ok", "wait 5");
	}
}
