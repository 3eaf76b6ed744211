using UnityEngine;

/// <summary>
/// Settles a finished race (MainSceneContainer.LevelFinished calls Clear once the player crosses the
/// line): keeps the player's best result for the level in PlayerData.levelPerforms, unlocks the next
/// level, saves, and shows the clearing popup, or the clearing tutorial popup on the tutorial run.
/// </summary>
public class ClearingSystem : MonoBehaviour
{
	/// <summary>
	/// Set by MainSceneContainer.Start: true while the in-game tutorial runs (level 1, first time).
	/// </summary>
	public bool ShouldClearTutorial { get; set; }

	// Labels on the clearing popup that show this race's result; any may be left unset.
	public UILabel rankLabel;
	public UILabel timeLabel;
	public UILabel scoreLabel;

	public void Clear()
	{
		MainSceneContainer mainScene = MainSceneContainer.Instance;
		PlayerData playerData = GameData.Instance.playerData;
		int levelId = mainScene.levelInfo.level_id;
		int rank = mainScene.PlayerRank;
		int time = Mathf.RoundToInt(mainScene.LevelTimeUsed);
		int score = Mathf.RoundToInt(mainScene.LevelScore);

		LevelPerform perform = playerData.levelPerforms.Find(p => p.Id == levelId);
		if (perform == null)
		{
			perform = new LevelPerform(levelId);
			playerData.levelPerforms.Add(perform);
		}
		// The best of each is kept: highest score, shortest time, best rank and most stars.
		if (!perform.Finished || score > perform.Score)
		{
			perform.Score = score;
		}
		if (!perform.Finished || time < perform.Time)
		{
			perform.Time = time;
		}
		if (!perform.Finished || rank < perform.Rank)
		{
			perform.Rank = rank;
		}
		perform.StarNum = System.Math.Max(perform.StarNum, StarNumOfRank(rank));
		perform.Finished = true;

		// Finishing a level unlocks the one after it, if the configuration has it.
		if (playerData.highestLevelId <= levelId && LevelExists(levelId + 1))
		{
			playerData.highestLevelId = levelId + 1;
		}
		GameData.Instance.Save();

		if (rankLabel)
		{
			rankLabel.text = rank.ToString();
		}
		if (timeLabel)
		{
			timeLabel.text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
		}
		if (scoreLabel)
		{
			scoreLabel.text = score.ToString();
		}

		// Showing a popup puts it on the manager's stack, so Escape leaves it alone (MainSceneContainer).
		PopupManager popupManager = mainScene.popupManager;
		(ShouldClearTutorial ? popupManager.clearingTutorialPopup : popupManager.clearingPopup).Show();
	}

	private static bool LevelExists(int levelId)
	{
		for (int i = 0; i < ConfigManager.levelConfig.levelConfigs.Count; i++)
		{
			if (ConfigManager.levelConfig.levelConfigs[i].level_id == levelId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// First place gives 3 stars, second 2, third 1, lower none.
	/// </summary>
	private static int StarNumOfRank(int rank)
	{
		return (rank >= 1 && rank <= 3) ? 4 - rank : 0;
	}
}
