using UnityEngine;

/// <summary>
/// Sits on the level list (the parent of the level tiles, under a clipped UIPanel) and centres the
/// list on one tile: the panel springs to the offset that puts the tile at the panel's centre, as
/// CenterLevelItemOnClick does for a panel without this script. On start it centres on the tile
/// nearest the centre.
/// </summary>
public class CenterLevelItem : MonoBehaviour
{
	public float springStrength = 8f;

	private GameObject mCenteredObject;

	/// <summary>
	/// The tile last centred on.
	/// </summary>
	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	void Start()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		Transform nearest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.active)
			{
				continue;
			}
			Vector3 current = panel != null ? panel.cachedTransform.localPosition : Vector3.zero;
			float dist = Vector3.Distance(PanelPositionFor(panel, child), current);
			if (dist < min)
			{
				min = dist;
				nearest = child;
			}
		}
		if (nearest != null)
		{
			CenterOn(nearest);
		}
	}

	public void CenterOn(Transform target)
	{
		mCenteredObject = target.gameObject;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel != null)
		{
			SpringPanel.Begin(panel.cachedGameObject, PanelPositionFor(panel, target), springStrength);
		}
	}

	/// <summary>
	/// The panel position that brings the target to the centre, along the axes its scroll view moves.
	/// </summary>
	private static Vector3 PanelPositionFor(UIPanel panel, Transform target)
	{
		if (panel == null)
		{
			return target.localPosition;
		}
		Vector3 pos = -panel.cachedTransform.InverseTransformPoint(target.position);
		UIScrollView sv = panel.GetComponent<UIScrollView>();
		if (sv != null)
		{
			if (!sv.canMoveHorizontally) pos.x = panel.cachedTransform.localPosition.x;
			if (!sv.canMoveVertically) pos.y = panel.cachedTransform.localPosition.y;
		}
		return pos;
	}
}
