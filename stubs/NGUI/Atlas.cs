// Stand-in for NGUI's UIAtlas, UISpriteData and UIDrawCall (see README): an atlas is a material plus a list of
// named pixel rectangles in its texture; a draw call holds the per-widget copy of a material (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name;
	/// <summary>Pixel rectangle in the atlas texture, measured from its top-left corner.</summary>
	public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	/// <summary>The sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return null;
		foreach (UISpriteData sp in spriteList)
			if (sp != null && sp.name == spriteName) return sp;
		return null;
	}
}

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		SoftClip,
	}

	internal readonly Material baseMaterial;

	/// <summary>The copy of the widget's material that this draw call renders with.</summary>
	public Material dynamicMaterial { get; private set; }

	internal UIDrawCall(Material mat)
	{
		baseMaterial = mat;
		dynamicMaterial = new Material(mat);
	}
}
