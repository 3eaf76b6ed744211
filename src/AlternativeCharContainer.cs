using UnityEngine;

/// <summary>
/// The AI items left to choose from: at start, this object's children.
/// </summary>
public class AlternativeCharContainer : CharItemContainer
{
	void Start()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (!items.Contains(child))
			{
				items.Add(child);
			}
		}
	}
}
