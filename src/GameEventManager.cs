/// <summary>
/// The race's event hub. MainSceneContainer raises GameOpenningStart when the scene starts, the
/// camera raises GameOpenningOver when the opening (count-down) ends, MainSceneContainer then raises
/// GameStart, and the player's CharacterContainer raises LevelFinished once it crosses the finish.
/// Handlers are parameterless.
/// </summary>
public static class GameEventManager
{
	public delegate void GameEventDelegate();

	public static event GameEventDelegate GameOpenningStart;
	public static event GameEventDelegate GameOpenningOver;
	public static event GameEventDelegate GameStart;
	public static event GameEventDelegate LevelFinished;

	public static void TriggerGameOpenningStart()
	{
		if (GameOpenningStart != null)
		{
			GameOpenningStart();
		}
	}

	public static void TriggerGameOpenningOver()
	{
		if (GameOpenningOver != null)
		{
			GameOpenningOver();
		}
	}

	public static void TriggerGameStart()
	{
		if (GameStart != null)
		{
			GameStart();
		}
	}

	public static void TriggerLevelFinished()
	{
		if (LevelFinished != null)
		{
			LevelFinished();
		}
	}
}
