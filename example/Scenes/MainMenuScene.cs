// The main menu scene: its manager, the player object that holds the rider and board previews, and the
// UI root with the first screen (BeginningUIController), the top panel, the background, a debug panel
// and the popups under "PopupPanel". Buttons are wired to what they open, as a scene's inspector does.
using System.Reflection;
using UnityEngine;

public static class MainMenuScene
{
	public static void Build()
	{
		Prefabs.Register();
		// Start-up steps first: the saved profile gains new configuration, and the device tier is read
		// before the menu's Start asks for it.
		UIBuild.Go("ConfigChecker", null).AddComponent<ConfigChecker>();
		UIBuild.Go("DeviceInfo", null).AddComponent<DeviceInfo>();
		UIAtlas atlas = UIBuild.Atlas();
		UIBuild.MainCamera();
		MainMenuSceneMgr mgr = UIBuild.Go(CommonContainer.Constants.MainMenuSceneMgrName, null).AddComponent<MainMenuSceneMgr>();
		mgr.playerObj = UIBuild.Go("Player", null);
		Transform root = UIBuild.Root();
		PopupManager popups = mgr.popMgr = UIBuild.Popups(root);

		// Background: both set the BgUI layer; the dude follows the tilt.
		Transform bg = UIBuild.Go("Bg", root).transform;
		bg.gameObject.AddComponent<BgUIInit>();
		UIBuild.Go("Sky", bg);
		UIBuild.Add<Dude>(bg, "Dude");
		GameObject snow = UIBuild.Go("Snow", root);
		snow.AddComponent<InitBgUI>();
		UIBuild.Go("Flakes", snow.transform);
		UITexture logo = UIBuild.Add<UITexture>(root, "Logo");
		logo.material = new Material(Shader.Find("Unlit/Logo Flash")) { mainTexture = new Texture2D(256, 128) };
		logo.gameObject.AddComponent<UI_LogoScroll>().uiTexture = logo;

		// A camera whose viewport sits between two markers.
		UIViewport viewport = UIBuild.Add<Camera>(root, "ViewportCamera").gameObject.AddComponent<UIViewport>();
		(viewport.topLeft = UIBuild.Go("TopLeft", root).transform).position = new Vector3(-2f, 1f, 0f);
		(viewport.bottomRight = UIBuild.Go("BottomRight", root).transform).position = new Vector3(2f, -1f, 0f);

		Transform top = UIBuild.Go("TopPanel", root).transform;
		top.gameObject.AddComponent<TopPanelUIInit>();
		MoreCoin moreCoin = UIBuild.Add<MoreCoin>(top, "btnMoreCoin");
		moreCoin.coinLabel = UIBuild.Label(moreCoin.transform, "Label", "");

		// The first screen and the popups its buttons open.
		Transform beginning = UIBuild.Go("Beginning", root).transform;
		BeginningUIController begin = mgr.beginningUiCtrl = beginning.gameObject.AddComponent<BeginningUIController>();
		begin.slotButton = UIBuild.Button(beginning, "btnSlot", SelectScene.Slot(popups).Show);
		UIButton play = UIBuild.Button(beginning, "btnPlay", SceneManager.SwitchToSelecting);
		UIWalkLightSprite walkLight = UIBuild.Add<UIWalkLightSprite>(play.transform, "WalkLight");
		walkLight.atlas = atlas;
		walkLight.spriteName = "btn-play";
		walkLight.gameObject.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Bleach/Walk Light Colored"));

		ExitAppPopup exit = UIBuild.Popup<ExitAppPopup>(popups, "ExitAppPopup");
		exit.titleLabel = UIBuild.Label(exit.transform, "Title", "Quit?");
		exit.debugLabel = UIBuild.Label(exit.transform, "Debug", "");
		exit.yesButton = UIBuild.Button(exit.transform, "btnYes");
		exit.cancelButton = UIBuild.Button(exit.transform, "btnCancel");
		exit.moreGameButton = UIBuild.Button(exit.transform, "btnMoreGames");
		UIBuild.Button(beginning, "btnExit", exit.Show);

		CreditPopup credit = UIBuild.Popup<CreditPopup>(popups, "CreditPopup");
		credit.cancelButton = UIBuild.Button(credit.transform, "btnCancel");
		UIBuild.Button(beginning, "btnCredits", credit.Show);

		LimitedTimeOfferPopup offer = UIBuild.Popup<LimitedTimeOfferPopup>(popups, "LimitedTimeOfferPopup");
		offer.buyButton = UIBuild.Button(offer.transform, "btnBuy");
		UIBuild.Close(popups, offer);
		UIBuild.Button(beginning, "btnOffer", offer.Show);

		GameObject moreGames = UIBuild.Button(beginning, "btnMoreGames", Platform.ShowMoreGames).gameObject;
		moreGames.AddComponent<MoreGamesWarning>().warningSprite = UIBuild.Go("Badge", moreGames.transform);

		popups.ratingPopup = UIBuild.Popup<PopupBase>(popups, "RatingPopup");
		UIBuild.Close(popups, popups.ratingPopup);

		MessageBoxPopup box = UIBuild.Popup<MessageBoxPopup>(popups, "MessageBoxPopup");
		UIBuild.Set(box, "Title", UIBuild.Label(box.transform, "Title", ""));
		UIBuild.Set(box, "Info", UIBuild.Label(box.transform, "Info", ""));
		UIBuild.Set(box, "sprite", UIBuild.Sprite(box.transform, "Icon", ""));
		UIBuild.Set(box, "yesButton", UIBuild.Button(box.transform, "btnYes"));
		UIBuild.Set(box, "cancelButton", UIBuild.Button(box.transform, "btnCancel"));

		// Removed at once by their own scripts.
		UIBuild.Add<FreeCoins>(beginning, "FreeCoins");
		UIBuild.Add<FreeBonusLevel>(beginning, "FreeBonusLevel");

		Transform debug = UIBuild.Go("Debug", root).transform;
		UIBuild.Add<DebugCloseGuide>(debug, "btnCloseGuide");
		UILabel perform = UIBuild.Label(debug, "Perform", "");
		perform.gameObject.AddComponent<ShowPerform>().label = perform;
		UIBuild.Button(debug, "btnMessage", () => EventManager.Instance.Send(new UINotificaionArgs
		{
			NMessageType = NMessageType.AskForYesOrCancel, Title = "Reward", Information = "500 coins, 1 board",
			SpriteName = "icon-coin,icon-board", del = () => Debug.Log("Message box: OK"),
		}));
	}
}

/// <summary>Small makers of scene objects shared by the menu and select builders.</summary>
public static class UIBuild
{
	static UIAtlas atlas;

	public static GameObject Go(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent;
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
