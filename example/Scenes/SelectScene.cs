// The select scene: SelectSceneContainer on the UI root with the level list (a LevelItem per configured
// level under a CenterLevelItem), the AI list's two containers, a debug panel, and under "PopupPanel" the
// objective popup, the warehouse (with its tabs and the swipe area), the slot machine and the rating popup;
// the warehouse's two cameras and the parent of the shown model.
using UnityEngine;

public static class SelectScene
{
	/// <summary>
	/// UIBuild.Atlas runs before any sprite is made because UIBuild.Sprite hands each new sprite
	/// the atlas that Atlas stores; a sprite made earlier would get no atlas.
	/// </summary>
	public static void Build()
	{
		Prefabs.Register();
		UIBuild.Atlas();
		UIBuild.MainCamera();
		Transform models = UIBuild.Go("ModelParent", null).transform;
		UIBuild.Go("Background", UIBuild.Add<Camera>(null, "WarehouseBgCamera").gameObject.AddComponent<InitWarehouseBg>().transform);
		UIBuild.Go("Frame", UIBuild.Add<Camera>(null, "WarehouseFgCamera").gameObject.AddComponent<InitWarehouseFg>().transform);
		Transform root = UIBuild.Root();
		SelectSceneContainer container = root.gameObject.AddComponent<SelectSceneContainer>();
		// The same PopupManager is stored on the container and kept locally, so every popup below
		// goes under this one "PopupPanel".
		PopupManager popups = container.popupManager = UIBuild.Popups(root);
		container.boardPrices = new[] { 0, 1500, 3000, 5000 };
		container.selectChar.modelParent = models;

		// The level list: tiles 300 apart in a clipped, horizontally scrolled panel.
		GameObject list = UIBuild.Go("LevelList", root);
		list.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
		list.AddComponent<UIScrollView>();
		Transform grid = UIBuild.Add<CenterLevelItem>(list.transform, "Grid").transform;
		// There is one tile per configured level; with no levels the grid has no children, so
		// CenterLevelItem.Start finds nothing to centre on.
		int levels = ConfigManager.levelConfig.levelConfigs.Count;
		container.selectRace.levelItems = new LevelItem[levels];
		for (int i = 0; i < levels; i++)
		{
			LevelItem item = container.selectRace.levelItems[i] = UIBuild.Add<LevelItem>(grid, "Level" + (i + 1));
			Transform tile = item.transform;
			// Tiles sit 300 apart along x, so Level1 is at 0 and Level3 at 600; names count from 1
			// while the index counts from 0.
			tile.localPosition = new Vector3(300f * i, 0f, 0f);
			tile.gameObject.AddComponent<CenterLevelItemOnClick>();
			// Set finds fields by reflection, private ones included, so these strings must match
			// LevelItem's field names exactly; for an unknown name GetField returns null and the
			// SetValue call on it throws.
			UIBuild.Set(item, "previewSprite", UIBuild.Sprite(tile, "Preview", ""));
			UIBuild.Set(item, "goButton", UIBuild.Button(tile, "btnGo"));
			UIBuild.Set(item, "stars", new[] { UIBuild.Go("Star1", tile), UIBuild.Go("Star2", tile), UIBuild.Go("Star3", tile) });
			UIBuild.Set(item, "levelLock", UIBuild.Go("Lock", tile));
			UIBuild.Set(item, "levelIdLabel", UIBuild.Label(tile, "Id", ""));
		}

		// Popup returns the objective popup already inactive, with its dimmer and slide tweens;
		// the three objective rows are its children.
		PopupBase objective = popups.objectivePopup = UIBuild.Popup<PopupBase>(popups, "ObjectivePopup");
		popups.objectiveItems = new ObjectiveItem[3];
		for (int i = 0; i < 3; i++)
		{
			ObjectiveItem item = popups.objectiveItems[i] = UIBuild.Add<ObjectiveItem>(objective.transform, "Objective" + (i + 1));
			UIBuild.Set(item, "content", UIBuild.Label(item.transform, "Label", ""));
			UIBuild.Set(item, "finished", UIBuild.Go("Done", item.transform));
		}
		popups.objectiveGoButton = UIBuild.Button(objective.transform, "btnGo");

		// The warehouse: character and board panels, the swipe area that turns the model, two tabs.
		WarehousePopup warehouse = UIBuild.Popup<WarehousePopup>(popups, "WarehousePopup");
		// The warehouse also serves as the manager's shop popup, which is what the btnWarehouse
		// callback PopupShop is handed.
		popups.shopPopup = warehouse;
		Transform w = warehouse.transform;
		(container.selectChar.charPanel = UIBuild.Go("CharPanel", w)).SetActive(false);
		(container.selectChar.boardPanel = UIBuild.Go("BoardPanel", w)).SetActive(false);
		// The box collider gives the swipe area a surface that NGUI's input can hit.
		UIBuild.Add<SwipeChar>(w, "SwipeChar").gameObject.AddComponent<BoxCollider>();
		ChangeBtnState charTab = Tab(w, "tabChar", -100f), boardTab = Tab(w, "tabBoard", 100f);
		// Each tab's click selects that tab and unselects the other before the container shows its
		// panel; the board tab passes false with the saved board index.
		EventDelegate.Add(charTab.GetComponent<UIButton>().onClick, () =>
		{
			charTab.OnBtnSelected();
			boardTab.OnBtnUnselected();
			container.OnShowCharPanel();
		});
		EventDelegate.Add(boardTab.GetComponent<UIButton>().onClick, () =>
		{
			boardTab.OnBtnSelected();
			charTab.OnBtnUnselected();
			container.OnShowCharPanel(false, GameData.Instance.playerData.selectedBoardIdx);
		});
		UIBuild.Close(popups, warehouse);
		UIButton warehouseButton = UIBuild.Button(root, "btnWarehouse", popups.PopupShop);
		// The pressed sprite is a child of the button, so it moves with the button.
		warehouseButton.gameObject.AddComponent<MButton>().pressingSprite = UIBuild.Sprite(warehouseButton.transform, "Pressed", "");

		// Slot builds the whole slot popup now, and only its Show method is bound to the click.
		UIBuild.Button(root, "btnSlot", Slot(popups).Show);
		UIBuild.Button(root, "btnBack", SceneManager.SwitchToMainMenu);
		popups.ratingPopup = UIBuild.Popup<PopupBase>(popups, "RatingPopup");
		UIBuild.Close(popups, popups.ratingPopup);

		// The AI list: every character starts among the alternatives.
		Transform ai = UIBuild.Go("AIPanel", root).transform;
		UIScrollView scroll = ai.gameObject.AddComponent<UIScrollView>();
		scroll.movement = UIScrollView.Movement.Vertical;
		SelectedCharContainer selected = UIBuild.Add<SelectedCharContainer>(ai, "Selected");
		selected.cellOffset = new Vector3(150f, 0f, 0f);
		AlternativeCharContainer alternative = UIBuild.Add<AlternativeCharContainer>(ai, "Alternative");
		// Selected items run along x, 150 apart. Alternatives run down, 110 apart, in a block 150
		// below, so the third alternative sits at (0, -220) in its container.
		alternative.cellOffset = new Vector3(0f, -110f, 0f);
		alternative.transform.localPosition = new Vector3(0f, -150f, 0f);
		string[] names = ConfigManager.charactersConfig.names;
		for (int i = 0; i < names.Length; i++)
		{
			CharItemCtrl item = UIBuild.Add<CharItemCtrl>(alternative.transform, names[i]);
			// This is the spot CharItemContainer.Place would choose for index i, and
			// AlternativeCharContainer.Start later collects these children as its items.
			item.transform.localPosition = alternative.cellOffset * i;
			item.selectedContainer = selected;
			item.alternativeContainer = alternative;
			// aiLevel is the character's index in the configured names, so the first name gets 0.
			item.aiLevel = i;
			CharItemDragDrop drag = item.gameObject.AddComponent<CharItemDragDrop>();
			// The drag script and the item share the same sprite and label objects, not copies of
			// them.
			drag.bgSprite = item.bgSprite = UIBuild.Sprite(item.transform, "Bg", "");
			drag.fgSprite = item.fgSprite = UIBuild.Sprite(item.transform, "Fg", "");
			drag.nameLabel = item.nameLabel = UIBuild.Label(item.transform, "Name", names[i]);
			item.gameObject.AddComponent<TweenPosition>().enabled = false;
			// Dragging an item also scrolls the vertical AI list.
			item.gameObject.AddComponent<UIDragScrollView>().scrollView = scroll;
		}

		Transform debug = UIBuild.Go("Debug", root).transform;
		Transform coins = UIBuild.Go("SetCoins", debug).transform;
		UIBuild.Label(coins, "Label", "800");
		UIBuild.Add<DebugWarehouseWarning>(coins, "btnSet");
		UIBuild.Add<DebugCloseGuide>(debug, "btnCloseGuide");
		UIBuild.Add<DebugRate>(debug, "btnRate");
	}

	/// <summary>A warehouse tab: its selected and unselected sprites swap; group 10 raises it, 11 lowers it.</summary>
	static ChangeBtnState Tab(Transform parent, string name, float x)
	{
		ChangeBtnState tab = UIBuild.Button(parent, name).gameObject.AddComponent<ChangeBtnState>();
		tab.transform.localPosition = new Vector3(x, 0f, 0f);
		UIBuild.Set(tab, "selectedWidget", UIBuild.Sprite(tab.transform, "Selected", ""));
		UIBuild.Set(tab, "unselectedWidget", UIBuild.Sprite(tab.transform, "Unselected", ""));
		tab.gameObject.AddComponent<UIPlayTween>();
		// Group 10 raises the tab from y 0 to 10 and group 11 lowers it back, each in 0.2 seconds;
		// the tween keeps the tab's own x so it never slides sideways.
		for (int group = 10; group < 12; group++)
		{
			TweenPosition tween = tab.gameObject.AddComponent<TweenPosition>();
			tween.tweenGroup = group;
			tween.duration = 0.2f;
			tween.from = new Vector3(x, group == 10 ? 0f : 10f, 0f);
			tween.to = new Vector3(x, group == 10 ? 10f : 0f, 0f);
			tween.enabled = false;
		}
		return tab;
	}

	/// <summary>The slot popup (also in the main menu): its machine with three lines of six tiles, the spin
	/// button and the award panel.</summary>
	public static SlotPopup Slot(PopupManager popups)
	{
		SlotPopup popup = UIBuild.Popup<SlotPopup>(popups, "SlotPopup");
		Transform p = popup.transform;
		SlotMachine machine = UIBuild.Add<SlotMachine>(p, "SlotMachine");
		UIBuild.Set(popup, "slotMachine", machine);
		UIBuild.Set(popup, "spinButton", machine.spinButton = UIBuild.Button(p, "btnSpin"));
		UIBuild.Set(popup, "AwardPanel", machine.awardPanel = UIBuild.Go("AwardPanel", p));
		machine.awardLabel = UIBuild.Label(machine.awardPanel.transform, "Label", "");
		for (int l = 0; l < 3; l++)
		{
			Transform line = UIBuild.Add<Line>(machine.transform, "Line" + (l + 1)).transform;
			// The three lines sit at x -120, 0 and 120, all at y 250; for l = 0 the x is 120 × (0
			// − 1) = -120.
			line.localPosition = new Vector3(120f * (l - 1), 250f, 0f);
			// Each line gets PayData.totalCell tiles, named from Tile1.
			for (int t = 0; t < PayData.totalCell; t++) UIBuild.Add<Tile>(line, "Tile" + (t + 1));
		}
		UIBuild.Close(popups, popup);
		// The popup is returned so a caller can bind its Show, as btnSlot does above.
		return popup;
	}
}
