using System;
using System.IO;
using UnityEngine;

// The start: boots the game, then runs one command a line from standard input until quit.
public static class Program
{
	public static void Main()
	{
		// The engine's log lines are printed with each command's output, not as they are logged.
		var output = Console.Out;
		Console.SetOut(TextWriter.Null);
		Game.Boot();
		foreach (var line in EngineHost.Log) output.WriteLine(line);
		string command;
		while (!EngineHost.QuitRequested && (command = Console.In.ReadLine()) != null)
		{
			var result = Commands.Execute(command);
			if (result.Length > 0) output.WriteLine(result);
			if (command.Trim() == "quit") break;
		}
		output.Flush();
	}
}
