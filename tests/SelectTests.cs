/*
 * Tests of the select scene. Each test starts a fresh world through StartSelect, which can edit
 * the profile before the scene loads. It then drives the scene with World.Run commands (click,
 * press, drag, frames) and checks which objects are active, the shared scene selections in
 * CommonContainer.Scene and the profile in GameData.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The select scene's jobs, driven from the start's commands.</summary>
public class SelectTests
{
	/// <summary>
	/// Path prefixes are joined by plain concatenation, so each one ends with a slash.
	/// </summary>
	const string Grid = "UIRoot/LevelList/Grid/";
	const string Popups = "UIRoot/PopupPanel/";
	const string Warehouse = Popups + "WarehousePopup/";

	/// <summary>
	/// activeInHierarchy is false whenever any parent is inactive, so a child of a closed popup
	/// counts as hidden.
	/// </summary>
	static bool Active(string path) => World.Find(path).activeInHierarchy;

	static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	static void StartSelect(System.Action setProfile = null)
	{
		// World.Start(null) resets the world without loading a scene, so the setProfile callback
		// edits GameData before Select reads it.
		World.Start(null);
		setProfile?.Invoke();
		Host.LoadScene("Select");
		// One frame lets the freshly loaded scene set up its tiles before the first assertion.
		Host.RunFrame();
	}

	[Fact]
	public void LevelSelect_TilesShowProfile_GoOnCentredUnlockedLevelShowsObjectivesThenStartsItsRace()
	{
		StartSelect(() =>
		{
			PlayerData p = GameData.Instance.playerData;
			p.highestLevelId = 2;
			p.levelPerforms[0].Finished = true;
			p.levelPerforms[0].StarNum = 2;
		});
		// With StarNum 2 on level 1, Star1 and Star2 are expected shown and Star3 hidden.
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Active(Grid + "Level1/Star" + i)));
		Assert.False(Active(Grid + "Level1/Lock"));
		Assert.False(Active(Grid + "Level2/Lock"));
		// With highestLevelId 2, levels 1 and 2 are expected unlocked and level 3 locked.
		Assert.True(Active(Grid + "Level3/Lock"));

		// Go on a tile not centred, or on a locked one, does nothing.
		World.Run("click " + Grid + "Level2/btnGo", "click " + Grid + "Level3", "click " + Grid + "Level3/btnGo", "frames 12");
		Assert.False(Active(Popups + "ObjectivePopup"));

		// The tile is clicked first and then its Go button, which the test expects to open the
		// objectives.
		World.Run("click " + Grid + "Level1", "click " + Grid + "Level1/btnGo", "frames 12");
		Assert.True(Active(Popups + "ObjectivePopup"));
		Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Active(Popups + "ObjectivePopup/Objective" + i + "/Done")));
		World.Run("click " + Popups + "ObjectivePopup/btnGo", "frames 1");
		Assert.Equal("GameScene_USA", Scene);
		Assert.Equal(1, CommonContainer.Scene.SelectedLevel.level_id);
		Assert.Equal("Aki", CommonContainer.Scene.SelectedCharacter.Name);
		Assert.Equal("Classic", CommonContainer.Scene.SelectedBoard.Name);
	}

	[Fact]
	public void Warehouse_OpensOnCharacterPanel_DragTurnsCharacter_CloseHidesPanel()
	{
		StartSelect();
		World.Run("click UIRoot/btnWarehouse", "frames 12");
		Assert.True(Active(Warehouse + "CharPanel"));
		Assert.False(Active(Warehouse + "BoardPanel"));
		GameObject model = SelectSceneContainer.Instance.selectChar.GetSelectingCharObj();
		Assert.Equal("Aki", model.name);
		World.Run("press " + Warehouse + "SwipeChar", "drag " + Warehouse + "SwipeChar 100 0");
		// A 100-unit drag at 0.01 radians per unit turns the model 1 radian (about 57.30°), so yaw
		// goes from 180 to about 122.70, checked to 2 decimal places.
		Assert.Equal(180f - 100f * 0.01f * Mathf.Rad2Deg, model.transform.eulerAngles.y, 2);
		World.Run("click " + Warehouse + "btnClose", "frames 12");
		Assert.False(Active(Popups + "WarehousePopup"));
		Assert.False(model.activeSelf);
		Assert.Null(SelectSceneContainer.Instance.selectChar.GetSelectingCharObj());
	}

	[Fact]
	public void Warehouse_AfterTutorial_OpensOnDearestAffordableCharacter_ElseBoard_ElseSelected()
	{
		StartSelect(() => GameData.Instance.settingData.isTutorialOver = true);
		(string, bool) Open(long coins)
		{
			// Open sets the coins and opens the warehouse, then records the selected model and
			// whether the board panel shows. It closes the popup again so the next call starts
			// from the same state.
			GameData.Instance.playerData.coin = coins;
			World.Run("click UIRoot/btnWarehouse", "frames 12");
			var shown = (SelectSceneContainer.Instance.selectChar.GetSelectingCharObj().name, Active(Warehouse + "BoardPanel"));
			World.Run("click " + Warehouse + "btnClose", "frames 12");
			return shown;
		}
		// Falling coin totals are expected to select, in turn, a character, then a board, then the
		// default selection.
		Assert.Equal(("Mika", false), Open(5000));
		Assert.Equal(("Flame", true), Open(1600));
		Assert.Equal(("Aki", false), Open(1000));
	}

	[Fact]
	public void AiList_ClickMovesItemsBetweenContainers_UpToTheLimit()
	{
		StartSelect();
		// Four items are clicked but the limit is three, so Sora is expected to stay in
		// Alternative.
		World.Run("click UIRoot/AIPanel/Alternative/Ren", "click UIRoot/AIPanel/Alternative/Yuki",
			"click UIRoot/AIPanel/Alternative/Mika", "click UIRoot/AIPanel/Alternative/Sora", "frames 50");
		Transform selected = World.Find("UIRoot/AIPanel/Selected").transform;
		Assert.Equal(new[] { "Ren", "Yuki", "Mika" }, Enumerable.Range(0, selected.childCount).Select(i => selected.GetChild(i).name));
		Assert.Equal(new Vector3(300f, 0f, 0f), selected.Find("Mika").localPosition);
		Assert.NotNull(World.Find("UIRoot/AIPanel/Alternative/Sora"));

		World.Run("click UIRoot/AIPanel/Selected/Ren", "frames 50");
		Assert.Equal(2, selected.childCount);
		// Once Ren leaves, Yuki is expected to shift to the first position.
		Assert.Equal(Vector3.zero, selected.Find("Yuki").localPosition);
		Assert.NotNull(World.Get<UIDragScrollView>("UIRoot/AIPanel/Alternative/Ren").scrollView);
	}

	[Fact]
	public void SlotMachine_SpinRollsLinesAndGrantsAward_CloseEndsIt()
	{
		StartSelect();
		PlayerData p = GameData.Instance.playerData;
		// Owned characters and boards are counted together, so an award of either kind is
		// detected.
		int Owned() => p.characters.Count(c => c.OwnedByPlayer) + p.boards.Count(b => b.OwnedByPlayer);
		long coins = p.coin;
		int owned = Owned();
		const string slot = Popups + "SlotPopup/";
		// Closed in mid-spin: no award.
		World.Run("click UIRoot/btnSlot", "frames 2", "click " + slot + "btnSpin", "frames 20", "click " + slot + "btnClose", "frames 150");
		Assert.Equal((coins, owned), (p.coin, Owned()));

		World.Run("click UIRoot/btnSlot", "frames 2", "click " + slot + "btnSpin", "frames 150");
		Line[] lines = World.Get<SlotMachine>(slot + "SlotMachine").lines;
		// Every line's third item is expected to share one tile type.
		Assert.All(lines, line => Assert.Equal(lines[0].items[2].GetTileType(), line.items[2].GetTileType()));
		Assert.True(Active(slot + "AwardPanel"));
		Assert.NotEqual("", World.Get<UILabel>(slot + "AwardPanel/Label").text);
		Assert.True(p.coin > coins || Owned() > owned);
		World.Run("click " + slot + "btnClose", "frames 12");
		Assert.False(Active(Popups + "SlotPopup"));
	}

	[Fact]
	public void DebugWarehouseWarning_SetsCoinsToLabelNumber()
	{
		StartSelect();
		World.Run("click UIRoot/Debug/SetCoins/btnSet");
		Assert.Equal(800, CoinManager.Instance.Coin);
		World.Get<UILabel>("UIRoot/Debug/SetCoins/Label").text = "0";
		World.Run("click UIRoot/Debug/SetCoins/btnSet");
		// After the label is set to "0", a second click is still expected to leave the coins at
		// 800.
		Assert.Equal(800, CoinManager.Instance.Coin);
		// Restart keeps the same prefs folder, so this checks that the 800 coins were saved.
		World.Restart(null);
		Assert.Equal(800, GameData.Instance.playerData.coin);
	}
}
