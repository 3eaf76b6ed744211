using UnityEngine;

/// <summary>
/// The AI items chosen for the race, at most the race's AI count.
/// </summary>
public class SelectedCharContainer : CharItemContainer
{
	public int maxAiNum = 3;

	public SelectedCharContainer()
	{
		cellOffset = new Vector3(150f, 0f, 0f);
	}

	public bool CanAddAiItem()
	{
		return items.Count < maxAiNum;
	}
}
