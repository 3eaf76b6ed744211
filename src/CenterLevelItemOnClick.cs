using UnityEngine;

/// <summary>
/// Attaching this script to a child of a UIPanel will put it at the center of the panel when clicked.
/// </summary>

public class CenterLevelItemOnClick : MonoBehaviour
{
	void OnClick()
	{
		// if CenterLevelItem is attached to a parent, do centering on it
		CenterLevelItem centerLevelItem = NGUITools.FindInParents<CenterLevelItem>(gameObject);
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		// A CenterLevelItem parent wins; if it is disabled, the click does nothing, even inside a
		// clipped panel.
		if(centerLevelItem != null)
		{
			if(centerLevelItem.enabled) centerLevelItem.CenterOn(transform);
		}
		else if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView sv = panel.GetComponent<UIScrollView>();
			// The item's position in panel space, negated, is the panel offset that centres this
			// item.
			Vector3 pos = -panel.cachedTransform.InverseTransformPoint(transform.position);
			if (!sv.canMoveHorizontally) pos.x = panel.cachedTransform.localPosition.x;
			if (!sv.canMoveVertically) pos.y = panel.cachedTransform.localPosition.y;
			SpringPanel.Begin(panel.cachedGameObject, pos, 6);
		}
	}
}
