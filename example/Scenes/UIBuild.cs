// Small makers of scene objects that the scene builders share: objects, components, buttons, labels,
// sprites on a blank atlas, and popups with their dimmer and tweens.
using System.Reflection;
using UnityEngine;

/// <summary>Small makers of scene objects shared by the scene builders.</summary>
public static class UIBuild
{
	static UIAtlas atlas;

	public static GameObject Go(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	/// <summary>Sets a field, private serialized ones too, as the inspector does.</summary>
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	public static UIButton Button(Transform parent, string name, EventDelegate.Callback onClick = null)
	{
		UIButton button = Add<UIButton>(parent, name);
		if (onClick != null) EventDelegate.Add(button.onClick, onClick);
		return button;
	}

	public static UILabel Label(Transform parent, string name, string text)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(Transform parent, string name, string spriteName)
	{
		UISprite sprite = Add<UISprite>(parent, name);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>The scene's atlas (kept inactive): a blank texture with the sprites the scripts name.</summary>
	public static UIAtlas Atlas()
	{
		GameObject go = Go("Atlas", null);
		go.SetActive(false);
		atlas = go.AddComponent<UIAtlas>();
		atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored")) { name = "Atlas", mainTexture = new Texture2D(512, 512) };
		foreach (var (name, x, y, w, h) in new[] { ("Special_WalkLight", 0, 0, 32, 64), ("btn-play", 32, 0, 128, 64), ("icon-coin", 160, 0, 50, 50), ("icon-board", 210, 0, 50, 50) })
			atlas.spriteList.Add(new UISpriteData { name = name, x = x, y = y, width = w, height = h });
		return atlas;
	}

	public static void MainCamera()
	{
		Camera camera = Add<Camera>(null, "Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
	}

	public static Transform Root()
	{
		return Go("UIRoot", null).AddComponent<UIRoot>().transform;
	}

	public static PopupManager Popups(Transform root)
	{
		return Add<PopupManager>(root, "PopupPanel");
	}

	/// <summary>
	/// A popup under the manager, inactive, with its dimmer and a tweener playing group 0 (slide in) and
	/// group 1 (slide out).
	/// </summary>
	public static T Popup<T>(PopupManager manager, string name) where T : PopupBase
	{
		T popup = Add<T>(manager.transform, name);
		GameObject go = popup.gameObject;
		popup.dimmer = Go("Dimmer", go.transform);
		popup.dimmer.SetActive(false);
		popup.tweener = go.AddComponent<UIPlayTween>();
		Vector3 below = new Vector3(0f, -200f, 0f);
		for (int group = 0; group < 2; group++)
		{
			TweenPosition tween = go.AddComponent<TweenPosition>();
			tween.tweenGroup = group;
			tween.duration = 0.2f;
			tween.from = group == 0 ? below : Vector3.zero;
			tween.to = group == 0 ? Vector3.zero : below;
			tween.enabled = false;
		}
		go.SetActive(false);
		return popup;
	}

	/// <summary>A close button on the popup: the manager closes its top popup.</summary>
	public static void Close(PopupManager manager, PopupBase popup)
	{
		Button(popup.transform, "btnClose", () => manager.CloseTopPopup());
	}
}
