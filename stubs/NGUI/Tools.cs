// Stand-in for NGUI's NGUITools, NGUIMath and RealTime helpers (see README).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Sets the layer of the object and of everything under it.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>The first T on the object or on one of its parents, or null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>
	/// Turns a pixel rectangle measured from the texture's top-left corner into texture coordinates (0..1,
	/// measured from the bottom-left corner). A zero size leaves the rectangle as it is.
	/// </summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}
}

public static class RealTime
{
	/// <summary>This frame's real (unscaled) duration: it runs while Time.timeScale is 0.</summary>
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
