using UnityEngine;

/// <summary>
/// Runs the new player's guide; the main menu creates it from the prefab "Guide/GuideManager" until
/// the tutorial is over.
/// </summary>
public class GuideManager : MonoBehaviour
{
	/// <summary>
	/// The guide goes on through the scenes (the select scene's DebugCloseGuide ends it there; the menu
	/// finds it again on coming back).
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Ends the guide: the menu and in-race tutorials count as done (saved), and the guide goes away.
	/// </summary>
	public void SetGuideOver()
	{
		GameData.Instance.settingData.isTutorialOver = true;
		GameData.Instance.settingData.isInGameTutorialOver = true;
		GameData.Instance.Save();
		Destroy(gameObject);
	}
}
