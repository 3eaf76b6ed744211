// The start: does the engine's part through the host side of the UnityEngine stand-in.
// `dotnet run --project example -- SCENE` loads SCENE, then runs frames and obeys commands read from
// standard input, one a line, until `quit` or the end of input (see README.md for the list).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- SCENE   (scenes: " + string.Join(", ", Scenes.Names) + ")");
			return 2;
		}
		Scenes.RegisterAll();
		Host.onQuit = () => Environment.Exit(0);
		Host.LoadScene(args[0]);
		Host.RunFrame();
		var commands = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!commands.Execute(line)) break;
		}
		// Quitting the app, as a player does: PlayerPrefs are written.
		Application.Quit();
		return 0;
	}
}
