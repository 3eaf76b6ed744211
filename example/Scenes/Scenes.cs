// The scenes the start can load: each builder makes the GameObjects and components that the game's
// scene holds, wired the way its scripts expect; the scripts' own Awake and Start do the rest.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public const string Demo = "Demo";

	public static string[] Names
	{
		get { return new[] { SceneManager.MainMenuSceneName, SceneManager.SelectSceneName }.Concat(RaceScene.Names).Concat(new[] { Demo }).ToArray(); }
	}

	public static void RegisterAll()
	{
		Host.RegisterScene(SceneManager.MainMenuSceneName, MainMenuScene.Build);
		Host.RegisterScene(SceneManager.SelectSceneName, SelectScene.Build);
		foreach (string name in RaceScene.Names) Host.RegisterScene(name, RaceScene.Build);
		Host.RegisterScene(Demo, DemoScene.Build);
	}
}
