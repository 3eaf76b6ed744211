using UnityEngine;

/// <summary>
/// The AI items chosen for the race, at most the race's AI count.
/// </summary>
public class SelectedCharContainer : CharItemContainer
{
	public int maxAiNum = 3;

	public bool CanAddAiItem()
	{
		return items.Count < maxAiNum;
	}
}
