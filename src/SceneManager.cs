using UnityEngine;

/// <summary>
/// The game's scene switcher: the main menu "MainMenu", the select scene "Select" and one race scene
/// per map, "GameScene_" + map.
/// </summary>
public static class SceneManager
{
	public const string MainMenuSceneName = "MainMenu";
	public const string SelectSceneName = "Select";
	public const string GameScenePrefix = "GameScene_";

	/// <summary>
	/// Set when the select scene is opened only for its shop: closing the shop then goes back to
	/// the main menu.
	/// </summary>
	public static bool ShowShopImmedietlyInSelecting { get; set; }

	/// <summary>
	/// Loads the race of the selected level (or, with none selected, of the profile's selected
	/// level).
	/// </summary>
	public static void SwitchToGame()
	{
		ConfigManager.LevelConfig.LevelInfo level = CommonContainer.Scene.SelectedLevel;
		if (level == null)
		{
			level = ConfigManager.levelConfig.GetLevelInfo(GameData.Instance.playerData.selectedLevelId);
			CommonContainer.Scene.SelectedLevel = level;
		}
		Load(GameScenePrefix + level.map);
	}

	public static void SwitchToSelecting()
	{
		Load(SelectSceneName);
	}

	public static void SwitchToMainMenu()
	{
		Load(MainMenuSceneName);
	}

	/// <summary>
	/// One step back: race to select, select to main menu; the main menu opens its exit popup.
	/// </summary>
	public static void Back()
	{
		string current = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (current.StartsWith(GameScenePrefix))
		{
			SwitchToSelecting();
		}
		else if (current == SelectSceneName)
		{
			SwitchToMainMenu();
		}
		else
		{
			MainMenuSceneMgr.Instance.popMgr.GetComponentsInChildren<ExitAppPopup>(true)[0].Show();
		}
	}

	private static void Load(string sceneName)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}
}
