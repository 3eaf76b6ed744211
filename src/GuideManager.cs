using UnityEngine;

/// <summary>
/// Runs the new player's guide; the main menu creates it from the prefab "Guide/GuideManager" until
/// the tutorial is over.
/// </summary>
public class GuideManager : MonoBehaviour
{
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
