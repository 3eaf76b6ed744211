using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A fresh start of the game for each test: an empty world, an empty profile folder, and the
/// scenes of the start registered; Run drives it with the start's own commands.
/// </summary>
public static class World
{
	public static StringWriter Output = new StringWriter();

	public static void Start(string scene)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
		Restart(scene);
	}

	/// <summary>The process starts again on the same saved data.</summary>
	public static void Restart(string scene)
	{
		Host.Reset();
		typeof(GameData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		CommonContainer.Scene.SelectedCharacter = null;
		CommonContainer.Scene.SelectedBoard = null;
		CommonContainer.Scene.SelectedLevel = null;
		Time.timeScale = 1;
		SceneManager.ShowShopImmedietlyInSelecting = false;
		Host.onQuit = null;
		Output = new StringWriter();
		Scenes.RegisterAll();
		if (scene != null)
		{
			Host.LoadScene(scene);
			Host.RunFrame();
		}
	}

	/// <summary>Runs command lines of the start; returns what they printed.</summary>
	public static string Run(params string[] lines)
	{
		var before = Output.ToString().Length;
		var commands = new Commands(Output);
		foreach (string line in lines) commands.Execute(line);
		return Output.ToString().Substring(before);
	}

	public static GameObject Find(string path)
	{
		return new Commands(Output).Find(path);
	}

	public static T Get<T>(string path) where T : Component
	{
		return Find(path).GetComponent<T>();
	}
}
