using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the two AI lists share: their items are laid out from this object's origin one cellOffset
/// apart and slide to their place (CharItemDragDrop.Tween).
/// </summary>
public abstract class CharItemContainer : UIDragDropContainer
{
	public Vector3 cellOffset;

	protected readonly List<GameObject> items = new List<GameObject>();

	public void OnAddAiItem(GameObject item)
	{
		if (items.Contains(item))
		{
			return;
		}
		item.transform.parent = transform;
		items.Add(item);
		Place(item, items.Count - 1);
	}

	public void OnRemoveAiItem(GameObject item)
	{
		int index = items.IndexOf(item);
		if (index < 0)
		{
			return;
		}
		items.RemoveAt(index);
		for (int i = index; i < items.Count; i++)
		{
			Place(items[i], i);
		}
	}

	private void Place(GameObject item, int index)
	{
		Vector3 target = cellOffset * index;
		CharItemDragDrop dragDrop = item.GetComponent<CharItemDragDrop>();
		if (dragDrop == null)
		{
			item.transform.localPosition = target;
			return;
		}
		Vector3 start = item.transform.localPosition;
		dragDrop.Tween(start, target);
		StartCoroutine(FinishTween(dragDrop, Vector3.Distance(start, target) / Screen.width));
	}

	/// <summary>
	/// CharItemDragDrop.Tween lasts one second per screen width; its item is put back at its depth after.
	/// </summary>
	private IEnumerator FinishTween(CharItemDragDrop dragDrop, float duration)
	{
		yield return new WaitForSeconds(duration);
		if (dragDrop)
		{
			dragDrop.TweenFinish();
		}
	}
}
