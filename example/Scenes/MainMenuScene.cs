// The main menu scene: its manager, the player object that holds the rider and board previews, and the
// UI root with the first screen (BeginningUIController), the top panel, the background, a debug panel
// and the popups under "PopupPanel". Buttons are wired to what they open, as a scene's inspector does.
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
