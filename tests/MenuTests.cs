/*
 * Drives the main menu scene through the test host's commands (clicks, key presses, stick moves
 * and frame runs) and checks saved settings, the character and board previews, popups opened and
 * closed by buttons and Escape, message boxes, and two material-driven effects. Stdout captures
 * what the game writes to the console, so native-call and analytics strings can be matched in the
 * captured text. Several tests change GameData, save it and restart the scene, so a second start
 * can be checked against what the first one left behind.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's jobs, driven from the start's commands.</summary>
public class MenuTests
{
	/// <summary>
	/// Path prefix of every popup under the menu's popup panel.
	/// </summary>
	const string Popups = "UIRoot/PopupPanel/";

	/// <summary>What the game printed (logs, native calls) while the action ran.</summary>
	static string Stdout(Action action)
	{
		// The previous writer is restored in finally, so a failing action does not leave the
		// console redirected for the tests that follow.
		TextWriter old = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(old); }
		return writer.ToString();
	}

	/// <summary>
	/// activeInHierarchy, so an object under an inactive parent counts as hidden even if its own
	/// flag is set.
	/// </summary>
	static bool Active(string path) => World.Find(path).activeInHierarchy;

	[Fact]
	public void MainMenuStart_SetsOfferEnd_ShowsSelectedPreviews_GuideUntilTutorialOver_EscapeClosesPopupThenOpensExit_CountsOpens()
	{
		string printed = Stdout(() => World.Start("MainMenu"));
		// The first start sends the FirstEnterGame event, clears isFirstOpenGame, counts one open
		// and shows no start ad.
		Assert.Contains("flurryLogEvent(\"FirstEnterGame\")", printed);
		SettingData settings = GameData.Instance.settingData;
		Assert.False(settings.isFirstOpenGame);
		Assert.Equal(1, settings.openGameCnt);
		Assert.DoesNotContain("showFullScreenSmall()", printed);
		// The offer ends 48 hours after the first start; the lower bound 47.99 leaves 0.01 h (36
		// s) for the time between setting it and this check.
		Assert.InRange((settings.limitedTimeOfferEndTime - DateTime.Now).TotalHours, 47.99, 48);
		World.Run("frames 1");
		// One frame is run before the previews are read from the scene manager.
		MainMenuSceneMgr mgr = World.Get<MainMenuSceneMgr>("MainMenuSceneMgr");
		Assert.Equal(new[] { "Aki", "Ren", "Yuki", "Mika", "Sora", "Kai" }, mgr.charObjs.Select(c => c.name));
		Assert.Equal(4, mgr.boardObjs.Length);
		Assert.All(mgr.charObjs.Concat(mgr.boardObjs), o => Assert.Same(mgr.playerObj.transform, o.transform.parent));
		// The first character has nothing at the board path: boards are separate objects, all
		// parented to playerObj like the characters.
		Assert.Null(mgr.charObjs[0].transform.Find(CommonContainer.Constants.BoardPath));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GuideManager>());
		// Only the profile's rider and board show, looping their clips.
		Assert.Equal(new[] { true, false, false, false, false, false }, mgr.charObjs.Select(c => c.activeSelf));
		Assert.Equal(new[] { true, false, false, false }, mgr.boardObjs.Select(b => b.activeSelf));
		Assert.True(mgr.charObjs[0].GetComponent<Animation>()["xuanren-zhangwang"].enabled);
		Assert.True(mgr.boardObjs[0].GetComponent<Animation>()["board-show"].enabled);

		bool quit = false;
		Host.onQuit = () => quit = true;
		// During the tutorial Escape does nothing; once the guide ends it closes the top popup, else opens the exit popup.
		World.Run("click UIRoot/Beginning/btnCredits", "frames 12", "key Escape", "frames 12");
		// That Escape came while the tutorial guide was running, so the credit popup is still
		// open.
		Assert.True(Active(Popups + "CreditPopup"));
		// With the guide closed, the first Escape closes the credit popup, the next opens the exit
		// popup, and a third closes it again without quitting.
		World.Run("click UIRoot/Debug/btnCloseGuide", "key Escape", "frames 12");
		Assert.False(Active(Popups + "CreditPopup"));
		World.Run("key Escape", "frames 12");
		Assert.True(Active(Popups + "ExitAppPopup"));
		World.Run("key Escape", "frames 12");
		Assert.False(Active(Popups + "ExitAppPopup"));
		Assert.False(quit);

		// A later start keeps the saved offer end, starts no guide, shows the saved preview and the start ad.
		GameData.Instance.settingData.limitedTimeOfferEndTime = DateTime.Now.AddHours(1);
		// Index 2 selects "Yuki", the third name in charObjs, which the restart below must show
		// instead of "Aki".
		GameData.Instance.playerData.selectedCharIdx = 2;
		GameData.Instance.Save();
		// Reset so the start ad is allowed to show again on this restart.
		Platform.isFullScreenSmallShowed = false;
		printed = Stdout(() => World.Restart("MainMenu"));
		// The saved end one hour ahead is kept (0.9 to 1 hour left), not reset to 48 hours.
		Assert.InRange((GameData.Instance.settingData.limitedTimeOfferEndTime - DateTime.Now).TotalHours, 0.9, 1);
		Assert.Null(UnityEngine.Object.FindObjectOfType<GuideManager>());
		Assert.True(Active("Player/Yuki"));
		Assert.False(Active("Player/Aki"));
		// The open count goes from 1 to 2 across the restart, and this start shows the full-screen
		// ad.
		Assert.Equal(2, GameData.Instance.settingData.openGameCnt);
		Assert.Contains("showFullScreenSmall()", printed);
	}

	[Fact]
	public void ExitCreditsMoreCoinAndMoreGamesBadge()
	{
		World.Start("MainMenu");
		bool quit = false;
		Host.onQuit = () => quit = true;
		// More Games in the exit popup calls showMoreGames, and Cancel then closes the popup
		// without quitting.
		string printed = Stdout(() => World.Run("click UIRoot/Beginning/btnExit", "frames 12",
			"click " + Popups + "ExitAppPopup/btnMoreGames", "click " + Popups + "ExitAppPopup/btnCancel", "frames 12"));
		Assert.Contains("showMoreGames()", printed);
		Assert.False(Active(Popups + "ExitAppPopup"));
		Assert.False(quit);
		World.Run("click UIRoot/Beginning/btnCredits", "frames 12");
		Assert.True(Active(Popups + "CreditPopup"));
		World.Run("click " + Popups + "CreditPopup/btnCancel", "frames 12");
		Assert.False(Active(Popups + "CreditPopup"));

		// The badge shows until More Games is clicked; the quit and restart at the end check that
		// its hidden state survives a new start.
		Assert.True(Active("UIRoot/Beginning/btnMoreGames/Badge"));
		World.Run("click UIRoot/Beginning/btnMoreGames");
		Assert.False(Active("UIRoot/Beginning/btnMoreGames/Badge"));

		// A change of coins shows on the coin label.
		CoinManager.Instance.AddCoin(500, false);
		// After AddCoin the label must read the stored coin total.
		Assert.Equal(GameData.Instance.playerData.coin.ToString(), World.Get<UILabel>("UIRoot/TopPanel/btnMoreCoin/Label").text);

		// The menu has no shop: the select scene opens on it, and closing it comes back.
		World.Run("click UIRoot/TopPanel/btnMoreCoin", "frames 2");
		// The coin button leaves for the Select scene with the warehouse's character panel open;
		// its close button returns to MainMenu and leaves ShowShopImmedietlyInSelecting false.
		Assert.Equal("Select", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(Active(Popups + "WarehousePopup/CharPanel"));
		World.Run("click " + Popups + "WarehousePopup/btnClose", "frames 2");
		Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.False(SceneManager.ShowShopImmedietlyInSelecting);

		// Yes quits (writing the saved flags); the badge stays hidden at the next start.
		World.Run("click UIRoot/Beginning/btnExit", "frames 12", "click " + Popups + "ExitAppPopup/btnYes");
		// Yes in the exit popup calls the host's quit hook set above.
		Assert.True(quit);
		World.Restart("MainMenu");
		Assert.False(Active("UIRoot/Beginning/btnMoreGames/Badge"));
	}

	[Fact]
	public void LimitedTimeOffer_ClosesWhenItEnds()
	{
		World.Start("MainMenu");
		World.Run("click UIRoot/Beginning/btnOffer", "frames 12");
		Assert.True(Active(Popups + "LimitedTimeOfferPopup"));
		// Moving the end one second into the past makes the open popup close within the next 12
		// frames.
		GameData.Instance.settingData.limitedTimeOfferEndTime = DateTime.Now.AddSeconds(-1);
		World.Run("frames 12");
		Assert.False(Active(Popups + "LimitedTimeOfferPopup"));
	}

	[Fact]
	public void MessageBox_ShowsNotifications_NoAskWaits_OkOnly_CallbackOnlyAfterOk()
	{
		World.Start("MainMenu");
		const string box = Popups + "MessageBoxPopup";
		int called = 0;
		// Title is the enum name, so the title label shows which type was sent; del counts how
		// often the box calls back.
		void Send(NMessageType type, string sprites, string info) => EventManager.Instance.Send(new UINotificaionArgs
		{ NMessageType = type, Title = type.ToString(), Information = info, SpriteName = sprites, WaitTime = 1f, del = () => called++ });

		// Both the sprite list and the information are comma-separated, one icon per entry.
		Send(NMessageType.AskForYesOrCancel, "icon-coin,icon-board", "500 coins, 1 board");
		World.Run("frames 12");
		Assert.Equal("AskForYesOrCancel", World.Get<UILabel>(box + "/Title").text);
		UISprite[] icons = World.Find(box).GetComponentsInChildren<UISprite>().Where(s => s.name == "Icon(Clone)").ToArray();
		Assert.Equal(new[] { "icon-coin", "icon-board" }, icons.Select(s => s.spriteName));
		// Two icons are placed at x = -30 and 30, and each label keeps the text after its comma as
		// is, so the second reads " 1 board" with its leading space.
		Assert.Equal(new[] { -30f, 30f }, icons.Select(s => s.transform.localPosition.x));
		Assert.Equal(new[] { "500 coins", " 1 board" }, icons.Select(s => s.GetComponentInChildren<UILabel>().text));
		Assert.True(Active(box + "/btnCancel"));
		// Cancel closes the box without calling del, and the cloned icons are gone, inactive ones
		// included since true is passed.
		World.Run("click " + box + "/btnCancel", "frames 12");
		Assert.False(Active(box));
		Assert.Equal(0, called);
		Assert.DoesNotContain(World.Find(box).GetComponentsInChildren<UISprite>(true), s => s.name == "Icon(Clone)");

		Send(NMessageType.AskForOk, null, "Saved");
		World.Run("frames 12");
		Assert.Equal("Saved", World.Get<UILabel>(box + "/Info").text);
		// AskForOk hides Cancel, and Yes calls del once.
		Assert.False(Active(box + "/btnCancel"));
		World.Run("click " + box + "/btnYes", "frames 12");
		Assert.Equal(1, called);

		// NoAsk with a WaitTime of 1 shows no Yes button, is still open after 40 frames, closes by
		// 70, and never calls del.
		Send(NMessageType.NoAsk, null, "Wait");
		World.Run("frames 40");
		Assert.True(Active(box));
		Assert.False(Active(box + "/btnYes"));
		World.Run("frames 30");
		Assert.False(Active(box));
		Assert.Equal(1, called);
	}

	[Fact]
	public void LogoFlash_WaitsSweepsAndWaitsAgain()
	{
		World.Start("MainMenu");
		UITexture logo = World.Get<UITexture>("UIRoot/Logo");
		// Reads the x offset of "_FlashTex" on the logo's draw-call material.
		float Offset() => logo.drawCall.dynamicMaterial.GetTextureOffset("_FlashTex").x;
		World.Run("frames 50");
		// The flash sits at 0.4 for the first 50 frames, then sweeps negative, between -0.7 and
		// -0.4 at 150 frames and below -1 at 250, and is back between -0.5 and 0.4 at 340.
		Assert.Equal(0.4f, Offset(), 3);
		World.Run("frames 100");
		Assert.InRange(Offset(), -0.7f, -0.4f);
		World.Run("frames 100");
		Assert.True(Offset() < -1f);
		World.Run("frames 90");
		Assert.InRange(Offset(), -0.5f, 0.4f);
	}

	[Fact]
	public void WalkLight_ValuesReachTheMaterial_TimerWraps()
	{
		World.Start("MainMenu");
		UIWalkLightSprite sprite = World.Get<UIWalkLightSprite>("UIRoot/Beginning/btnPlay/WalkLight");
		Material mat = World.Get<Renderer>("UIRoot/Beginning/btnPlay/WalkLight").sharedMaterial;
		// The walk light's sprite atlas must use the "Bleach/Walk Light Colored" shader, whose
		// properties are read below.
		Assert.Equal("Bleach/Walk Light Colored", sprite.atlas.spriteMaterial.shader.name);
		World.Run("frames 50");
		// Light 32x64 px over a 128x64 px sprite.
		Assert.Equal(0.25f, mat.GetFloat("_LightWidthToMain"), 4);
		// The second component of the U range is 32 / 512 = 0.0625, the light's 32 px width over
		// 512.
		Assert.Equal(new Vector4(0f, 32f / 512f, 0f, 0f), mat.GetVector("_LightURange"));
		Assert.InRange(mat.GetFloat("_TimeRate"), 0.45f, 0.5f);
		// _ReachBoundary is -1 at 50 frames and 1 at 80, and by 110 frames _TimeRate has wrapped
		// from 0.45–0.5 back under 0.2.
		Assert.Equal(-1f, mat.GetFloat("_ReachBoundary"));
		World.Run("frames 30");
		Assert.Equal(1f, mat.GetFloat("_ReachBoundary"));
		World.Run("frames 30");
		Assert.InRange(mat.GetFloat("_TimeRate"), 0f, 0.2f);
	}
}
