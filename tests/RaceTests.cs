// The race and its computed components, through the race scene of the start
// (example/Scenes/RaceScene.cs) driven with the start's own commands.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Path prefixes for the race HUD, its skill buttons and its popups.
	/// </summary>
	const string Hud = "UIRoot/UIController/";
	const string Skills = Hud + "SkillInputManager/";
	const string Popups = "UIRoot/PopupManager/";

	/// <summary>
	/// Each property looks the object up again on every read, so after a restart or a new race it
	/// refers to the new scene's objects.
	/// </summary>
	static CharacterContainer Player { get { return World.Get<CharacterContainer>("Player"); } }
	static Transform PlayerTransform { get { return World.Find("Player").transform; } }
	static Vector3 Velocity { get { return World.Get<Rigidbody>("Player").velocity; } }
	/// <summary>
	/// DeltaAngle maps the 0–360 euler y into -180..180, so a left turn to 340 degrees reads as
	/// -20.
	/// </summary>
	static float Heading { get { return Mathf.DeltaAngle(0, PlayerTransform.eulerAngles.y); } }
	/// <summary>
	/// The race counts as started once the character's state machine has a current state, which it
	/// lacks during the count-down.
	/// </summary>
	static bool Started { get { return Player.charMachine.StateMachine.CurState != null; } }
	/// <summary>
	/// Null-checked, so a path that finds nothing counts as inactive instead of throwing.
	/// </summary>
	static bool Active(string path) { GameObject go = World.Find(path); return go != null && go.activeInHierarchy; }

	/// <summary>Runs frames until done (at most maxFrames); fails with what when it never is.</summary>
	static int Until(Func<bool> done, int maxFrames, string what)
	{
		// done is checked before every frame, so 0 frames run when it already holds; it is checked
		// once more after the loop, so a timeout fails with what, and the returned count lets
		// callers time an effect.
		int frames = 0;
		for (; frames < maxFrames && !done(); frames++) World.Run("frames 1");
		Assert.True(done(), what);
		return frames;
	}

	/// <summary>Loads the race and runs it through the count-down.</summary>
	static void StartRace(string scene)
	{
		World.Start(scene);
		Until(() => Started, 400, "the race starts");
	}

	static void JumpInAirOffTheKicker()
	{
		// Past z = 60 and in the air means the player has left the kicker jump.
		Until(() => PlayerTransform.position.z > 60 && Player.CurrMainState == CharacterContainer.MainState.InAir, 700, "off the kicker");
	}

	[Fact]
	public void CountDownShowsThreeTwoOneZeroThenTheTimerCounts()
	{
		World.Start("GameScene_USA");
		UILabel countDown = World.Get<UILabel>(Hud + "lblCountDown");
		var shown = new System.Collections.Generic.List<string>();
		Until(() =>
		{
			// A text is recorded only while the label is visible and when it differs from the last
			// one, so each digit appears once.
			if (countDown.gameObject.activeSelf && (shown.Count == 0 || shown.Last() != countDown.text)) shown.Add(countDown.text);
			return Started;
		}, 400, "the race starts");
		Assert.Equal(new[] { "3", "2", "1", "0" }, shown);
		Assert.False(countDown.gameObject.activeSelf);
		// Other timings here take 10 frames as 0.2 s (50 per second), so 110 frames are 2.2 s and
		// the timer reads "00:02".
		World.Run("frames 110");
		Assert.Equal("00:02", World.Get<UILabel>(Hud + "TopPanel/lblTiming").text);
	}

	[Fact]
	public void StickSpeedsUpTurnsLeftAndRightAndBrakesToAStop()
	{
		World.Start("GameScene_USA");
		// The controller is disabled and enabled again before the start, and the rest of the test
		// checks it still drives the player.
		Player.charCtrl.enabled = false;          // disabled and enabled again before the start
		Player.charCtrl.enabled = true;
		Until(() => Started, 400, "the race starts");
		World.Run("frames 20");
		float cruise = Player.charCtrl.CurrForwardSpeed;
		// 40 frames of full forward stick must add more than 5 to the cruising speed.
		World.Run("stick 0 1", "frames 40");
		Assert.True(Player.charCtrl.CurrForwardSpeed > cruise + 5, "forward speeds up");
		// Full left for 30 frames must bring the heading below -20 degrees, and full right for 30
		// frames must then raise it by more than 20.
		World.Run("stick -1 0", "frames 30");
		float left = Heading;
		Assert.True(left < -20, "left turns left: " + left);
		World.Run("stick 1 0", "frames 30");
		Assert.True(Heading > left + 20, "right turns right: " + Heading);
		World.Run("stick 0 -1");
		// Pulling back until speed falls under 0.3 must hold the player: over 20 more frames z
		// stays the same to one decimal, in the SlowDown state.
		Until(() => Velocity.magnitude < 0.3f, 150, "pulling back stops the player");
		float z = PlayerTransform.position.z;
		World.Run("frames 20");
		Assert.Equal(z, PlayerTransform.position.z, 1);
		Assert.Equal(CharacterContainer.ChildState.SlowDown, Player.CurrChildState);
		// Braking for a moment, then forward again: the speed-up's snappiness stays, not the brake's.
		Player.charCtrl.slowDownSnappyness = 0.5f;
		// With slowDownSnappyness set to 0.5 the brake's value differs from the speed-up's, so the
		// final check shows which one the last forward push left in moveSnappyness.
		World.Run("stick 0 1", "frames 5", "stick 0 -1", "frames 5", "stick 0 1", "frames 60");
		Assert.Equal(Player.charCtrl.speedUpSnappyness, Player.charCtrl.moveSnappyness);
	}

	[Fact]
	public void TiltSteersWhenTheStickSettingIsOff()
	{
		// No scene is loaded, so the setting can be changed and saved before the race scene reads
		// it on the restart.
		World.Start(null);
		GameData.Instance.settingData.isStick = false;
		GameData.Instance.Save();
		World.Restart("GameScene_USA");
		Until(() => Started, 400, "the race starts");
		World.Run("stick 0 -1", "frames 30", "stick 0 0");   // the stick still brakes
		// A tilt of -0.8 turns left and 0.8 turns right, each within its frame limit.
		World.Run("tilt -0.8 0 -0.6");
		Until(() => Heading < -20, 150, "tilting left turns left");
		World.Run("tilt 0.8 0 -0.6");
		Until(() => Heading > 20, 200, "tilting right turns right");
	}

	[Fact]
	public void JumpButtonLiftsThePlayerWhoLandsAndSkisOn()
	{
		StartRace("GameScene_USA");
		Until(() => PlayerTransform.position.z > 30, 200, "on the slope");
		// Press and release are sent in one run.
		World.Run("press " + Skills + "BtnJump", "release " + Skills + "BtnJump");
		Until(() => Player.CurrMainState == CharacterContainer.MainState.InAir, 10, "the jump leaves the ground");
		float vy = Velocity.y;
		World.Run("frames 10");
		// 10 frames are 0.2 s, so the change in vertical speed over 0.2 is the in-air
		// acceleration, which must match inAirGravAcc to one decimal.
		Assert.Equal(Player.charCtrl.inAirGravAcc, (Velocity.y - vy) / 0.2f, 1);   // the rider's own gravity
		float height = 0;
		// The peak height above ground is tracked every frame until landing and must exceed 1.2.
		Until(() =>
		{
			height = Mathf.Max(height, Player.charCtrl.heightFromGround);
			return Player.CurrMainState == CharacterContainer.MainState.OnGround;
		}, 150, "and lands");
		Assert.True(height > 1.2f, "in the air: " + height);
		World.Run("frames 40");
		Assert.Equal(CharacterContainer.ChildState.MoveForward, Player.CurrChildState);
		Assert.True(Player.charCtrl.CurrForwardSpeed > 10, "skiing on");
	}

	[Fact]
	public void AirStuntsScoreOnAnUprightLandingAndFillTheEnergyBar()
	{
		StartRace("GameScene_USA");
		JumpInAirOffTheKicker();
		// Holding the grab for 10 frames (0.2 s) pays 30 + 40 × 0.2 = 38.
		World.Run("press " + Skills + "BtnJump", "frames 10", "release " + Skills + "BtnJump");      // grab: 30 + 40/s
		World.Run("press " + Skills + "BtnDance", "frames 5", "release " + Skills + "BtnDance");    // dance: 60
		Assert.Equal(0, Player.scoreCtrl.LevelScore);                                                // paid on landing
		World.Run("stick 0 1", "frames 60", "stick 0 0");                                            // a full flip: 100
		Until(() => Player.CurrMainState == CharacterContainer.MainState.OnGround, 150, "lands");
		// 38 for the grab, 60 for the dance and 100 for the flip make 198, inside 190–200 to allow
		// for frame timing.
		Assert.InRange(Player.scoreCtrl.LevelScore, 190, 200);
		World.Run("frames 40");
		// The energy bar fills at LevelScore / 200, so 198 shows about 0.99.
		Assert.Equal(Player.scoreCtrl.LevelScore / 200f, World.Get<UISprite>(Hud + "TopPanel/sptEnergy").fillAmount, 2);
		Assert.Equal(CharacterContainer.ChildState.MoveForward, Player.CurrChildState);
	}

	[Fact]
	public void PressingTheFullEnergyBarGivesTheSuperSpeedUpForItsTime()
	{
		StartRace("GameScene_USA");
		World.Run("frames 10");
		// Pressing an empty bar must not start the super speed-up.
		World.Run("press " + Hud + "TopPanel/sptEnergy", "release " + Hud + "TopPanel/sptEnergy");
		Assert.False(Player.charCtrl.shouldSuperSpeedUp, "not without a full bar");
		Player.scoreCtrl.AddStuntScore(200);      // what a landed stunt pays
		World.Run("frames 30");
		Assert.Equal(1f, World.Get<UISprite>(Hud + "TopPanel/sptEnergy").fillAmount);
		World.Run("press " + Hud + "TopPanel/sptEnergy", "release " + Hud + "TopPanel/sptEnergy", "frames 1");
		Assert.True(Player.charCtrl.shouldSuperSpeedUp);
		Assert.Equal(5f, Player.charCtrl.superSpeedUpDuration);
		float top = 0;
		// The peak forward speed is tracked until shouldSuperSpeedUp clears; at 50 frames a second
		// the 5 s duration is 250 frames, checked as 245–255.
		int frames = Until(() => { top = Mathf.Max(top, Player.charCtrl.CurrForwardSpeed); return !Player.charCtrl.shouldSuperSpeedUp; }, 300, "it ends");
		Assert.InRange(frames, 245, 255);
		// The peak must beat maxForwardSpeed plus superSpeedUpSpeed, and afterwards the energy is
		// spent and the bar shows 0.
		Assert.True(top > Player.charCtrl.maxForwardSpeed + Player.charCtrl.superSpeedUpSpeed, "super speed: " + top);
		Assert.False(Player.scoreCtrl.EnergyEnough());
		Assert.Equal(0f, World.Get<UISprite>(Hud + "TopPanel/sptEnergy").fillAmount);
		// Used in a new race while the bar is still filling: it ends empty.
		StartRace("GameScene_USA");
		Player.scoreCtrl.AddStuntScore(200);
		// The bar is pressed one frame after the score is added, while its shown fill may still be
		// rising; after 30 frames it must read 0, not finish filling.
		World.Run("frames 1", "press " + Hud + "TopPanel/sptEnergy", "release " + Hud + "TopPanel/sptEnergy", "frames 30");
		Assert.Equal(0f, World.Get<UISprite>(Hud + "TopPanel/sptEnergy").fillAmount);
	}

	[Fact]
	public void HoldingTheGlideButtonInTheAirGlidesUntilItsEnergyRunsOut()
	{
		StartRace("GameScene_USA");
		JumpInAirOffTheKicker();
		// Holding Glide in the air enters GlideState, shows the glider in place of the board and
		// drains glide energy below 5 within 5 frames.
		World.Run("press " + Hud + "BtnGlide", "frames 5");
		Assert.IsType<GlideState>(Player.charMachine.StateMachine.CurState);
		Assert.True(Active("Player/Glider") && !Player.boardObj.activeSelf, "the glider replaces the board");
		Assert.True(Player.scoreCtrl.GlideEnergy < 5f);
		// With the button still held, running out of energy alone must return the machine to
		// SkiState and bring the board back.
		Until(() => Player.charMachine.StateMachine.CurState is MStateMachine.SkiState, 300, "empty energy ends it");
		Assert.False(Player.scoreCtrl.HasGlideEnergy());
		Assert.True(!Active("Player/Glider") && Player.boardObj.activeSelf, "the board is back");
		// Released so the button is not left pressed.
		World.Run("release " + Hud + "BtnGlide");
	}

	[Fact]
	public void AiRacersFollowTheirTrackPointsToTheFinish()
	{
		StartRace("GameScene_Japan");
		var ais = new[] { "AiPlayer0", "AiPlayer1", "AiPlayer2" }.Select(n => World.Get<CharacterContainer>(n)).ToArray();
		var points = MainSceneContainer.Instance.racetrackManager.AiTrackPointsGroups[0];
		// Every AI racer starts aimed at point 0 of the first track point group.
		Assert.All(ais, ai => Assert.Equal(0, ai.aiNavi.currTargetPointIdx));   // the first point first
		Until(() => ais.All(ai => ai.IsFinished), 1000, "every AI racer finishes");
		// Each finished racer's z must lie between its previous and current target points, so
		// currTargetPointIdx is at least 1 and those points' z values must rise.
		World.Run("frames 30");
		// Each has passed its points in order up to where it stopped.
		Assert.All(ais, ai => Assert.InRange(ai.transform.position.z, points[ai.aiNavi.currTargetPointIdx - 1].z, points[ai.aiNavi.currTargetPointIdx].z));
	}

	[Fact]
	public void CameraFadesDuringTheCountDownAndThenFollowsThePlayer()
	{
		World.Start("GameScene_USA");
		UITexture fade = World.Get<UITexture>(Hud + "texFade");
		float brightest = 0;
		// The fade's brightest alpha during the count-down must pass 0.9.
		Until(() => { brightest = Mathf.Max(brightest, fade.color.a); return Started; }, 400, "the race starts");
		Assert.True(brightest > 0.9f, "the fade plays: " + brightest);
		World.Run("frames 1");
		// Unity's == is used because a destroyed component compares equal to null, which
		// Assert.Null would not see.
		Assert.True(fade == null, "and goes when the race starts");
		Transform camera = Camera.main.transform, target = PlayerTransform.Find("CameraTargetTarget");
		// Three checks, 50 frames apart: the camera stays 1.5 to 4 from CameraTargetTarget, and
		// the vector from camera to target points more than 1 along the player's forward, so the
		// camera is behind.
		for (int i = 0; i < 3; i++)
		{
			World.Run("frames 50");
			Assert.InRange(Vector3.Distance(camera.position, target.position), 1.5f, 4f);
			Assert.True(Vector3.Dot(target.position - camera.position, PlayerTransform.forward) > 1, "behind the player");
		}
	}

	[Fact]
	public void CrossingTheFinishStoresRankTimeAndScoreAndShowsTheClearingPopup()
	{
		StartRace("GameScene_Switzerland");
		// On this level the player crosses first, so the rank is 1 and the clearing popup shows
		// "1" with the pause button hidden.
		Until(() => Player.IsFinished, 800, "the player crosses the finish line");
		World.Run("frames 2");
		MainSceneContainer race = MainSceneContainer.Instance;
		Assert.True(race.isGameFinished);
		Assert.Equal(1, race.PlayerRank);
		Assert.True(Active(Popups + "ClearingPopup"));
		Assert.Equal("1", World.Get<UILabel>(Popups + "ClearingPopup/lblRank").text);
		Assert.False(Active(Hud + "BtnPause"));
		// Escape with the clearing popup open must neither pause nor close it.
		World.Run("key Escape", "frames 2");
		Assert.True(Time.timeScale == 1 && Active(Popups + "ClearingPopup"), "Escape leaves the clearing popup alone");
		// The used time is rounded to whole seconds here, before Retry, and later compared with
		// the stored Time.
		int time = Mathf.RoundToInt(race.LevelTimeUsed);
		World.Run("click " + Popups + "ClearingPopup/BtnRetry", "frames 1");
		// Retry restarts at once: within one frame the count-down reads "3" and the player is back
		// at z = 0.
		Assert.True(World.Get<UILabel>(Hud + "lblCountDown").text == "3" && PlayerTransform.position.z == 0, "Retry counts down again at the start");
		// Restarting with no scene reloads only what was saved, so the level result is read from
		// storage.
		World.Restart(null);                    // what was saved
		LevelPerform perform = GameData.Instance.playerData.levelPerforms.Find(p => p.Id == 2);
		Assert.True(perform.Finished);
		Assert.Equal(1, perform.Rank);
		Assert.Equal(time, perform.Time);
		Assert.InRange(time, 8, 14);
		// The saved result for Id 2 is finished, rank 1, the rounded time (8 to 14 s), and
		// highestLevelId becomes 3.
		Assert.Equal(3, GameData.Instance.playerData.highestLevelId);
	}

	[Fact]
	public void EscapePausesAndThePausePopupButtonsWork()
	{
		StartRace("GameScene_Switzerland");
		World.Run("key Escape", "frames 2");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active(Popups + "PausePopup"));
		float z = PlayerTransform.position.z;
		World.Run("frames 20");
		// With timeScale at 0 the player's z does not change over 20 frames.
		Assert.Equal(z, PlayerTransform.position.z);
		string pause = Popups + "PausePopup/";
		// Each toggle is clicked once; the music button then shows its Off child and hides On.
		World.Run("click " + pause + "BtnMusic", "click " + pause + "BtnSound", "click " + pause + "BtnStickOrTilt");
		Assert.True(Active(pause + "BtnMusic/Off") && !Active(pause + "BtnMusic/On"));
		// The objective popup opens over the pause popup, and its Go button closes it while the
		// game stays paused.
		World.Run("click " + pause + "BtnObjective", "frames 20");
		Assert.True(Active(Popups + "ObjectivePopup"));
		World.Run("click " + Popups + "ObjectivePopup/BtnGo", "frames 20");
		Assert.False(Active(Popups + "ObjectivePopup"));
		World.Run("click " + pause + "BtnResume", "frames 20");
		Assert.False(Active(Popups + "PausePopup"));
		Assert.Equal(1f, Time.timeScale);
		// Resume restores timeScale 1, and 20 frames later the player has moved more than 3
		// further.
		Assert.True(PlayerTransform.position.z > z + 3, "racing again");
		World.Run("click " + Hud + "BtnPause", "frames 2");
		Assert.True(Active(Popups + "PausePopup"));
		Application.Quit();                     // PlayerPrefs are written on quitting
		World.Restart(null);
		SettingData settings = GameData.Instance.settingData;
		// After quitting and restarting, music, sound and the stick setting all read false.
		Assert.False(settings.musicOn || settings.soundOn || settings.isStick, "the toggles were saved");
	}

	[Fact]
	public void TurningBackAfterTheCheckingZoneFlagsWrongWay()
	{
		StartRace("GameScene_USA");
		// Once past z = 20, holding left turns the player around until isWrongWay is set, with the
		// heading over 100 degrees from straight down the track.
		Until(() => PlayerTransform.position.z > 20, 100, "past the checking zone");
		World.Run("stick -1 0");
		Until(() => Player.charCtrl.isWrongWay, 300, "heading back up the track is wrong way");
		Assert.True(Mathf.Abs(Heading) > 100);
		World.Run("frames 20");
		Assert.Equal(MCharacterController.Status.WRONG_WAY, Player.charCtrl.currStatus);
		// moveSnappyness lies between wrongWaySnappyness and 0.99, still easing toward the
		// wrong-way value.
		Assert.InRange(Player.charCtrl.moveSnappyness, Player.charCtrl.wrongWaySnappyness, 0.99f);   // easing to its own
	}

	[Fact]
	public void TheInGameTutorialRunsOnceOnLevelOne()
	{
		// The first race on level one brings flags and the HUD guides, hides the pause button and
		// ignores Escape.
		StartRace("GameScene_USA");
		Assert.NotNull(GameObject.Find("Flags(Clone)"));
		Assert.NotNull(World.Find(Hud + "UIGuides"));
		Assert.False(Active(Hud + "BtnPause"), "no pausing in the tutorial");
		World.Run("key Escape", "frames 2");
		Assert.Equal(1f, Time.timeScale);
		// Quitting writes what was saved, so the restart sees the tutorial as done: no flags and
		// the pause button shown.
		Application.Quit();
		World.Restart("GameScene_USA");
		Until(() => Started, 400, "the race starts");
		Assert.Null(GameObject.Find("Flags(Clone)"));
		Assert.True(Active(Hud + "BtnPause"));
	}

	[Fact]
	public void ClearingTutorialBack_AfterTheTutorialRunOpensSelectWithLevel2Unlocked()
	{
		StartRace("GameScene_USA");
		World.Run("stick 0 1");
		// Holding forward for up to 1600 frames runs the tutorial course to its clearing popup.
		Until(() => Active(Popups + "ClearingTutorialPopup"), 1600, "the tutorial run ends on the clearing tutorial popup");
		World.Run("click " + Popups + "ClearingTutorialPopup/BtnBack", "frames 2");
		Assert.Equal(SceneManager.SelectSceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// Back leads to the Select scene with highestLevelId 2 and the second level's lock hidden.
		Assert.Equal(2, GameData.Instance.playerData.highestLevelId);
		Assert.False(World.Find("UIRoot/LevelList/Grid/Level2/Lock").activeSelf);
	}

	[Fact]
	public void ManualTrailFollowsThePlayer()
	{
		StartRace("GameScene_USA");
		World.Run("frames 30");
		// The trail's LineRenderer hangs off the character's board tail and is read 30 frames into
		// the race.
		LineRenderer line = World.Get<LineRenderer>("Player/RollContainer/Yuki/Bip001/Dummy001/Glacier/BoardTail/Trail");
		Transform trail = line.transform;
		Assert.Equal(8, line.positionCount);
		// Point 0 lies within 0.05 of the trail's own position.
		Assert.True(Vector3.Distance(trail.position, line.GetPosition(0)) < 0.05f, "the head leads by one step, to where the player is");
		// The rest trails behind it in order, each easing after the one before.
		for (int i = 1; i < 8; i++)
		{
			// Each later point is farther from the trail and has a smaller z than the one before,
			// so the points run back along the track in order.
			Assert.True(Vector3.Distance(line.GetPosition(i), trail.position) > Vector3.Distance(line.GetPosition(i - 1), trail.position));
			Assert.True(line.GetPosition(i).z < line.GetPosition(i - 1).z);
		}
		// The last of the 8 points lies 2 to 15 behind the trail.
		Assert.InRange(Vector3.Distance(line.GetPosition(7), trail.position), 2f, 15f);
	}

	[Fact]
	public void HudFpsShowsTheFrameRateOnlyWhenTheSettingAllows()
	{
		World.Start("GameScene_USA");
		World.Run("frames 20");
		// The FPS label stays empty until canShowFPS is saved; after a restart it reads "50.0",
		// the rate the frame-based timings here rely on.
		Assert.Equal("", World.Get<UILabel>(Hud + "lblFPS").text);
		GameData.Instance.settingData.canShowFPS = true;
		GameData.Instance.Save();
		World.Restart("GameScene_USA");
		World.Run("frames 20");
		Assert.Equal("50.0", World.Get<UILabel>(Hud + "lblFPS").text);
	}

	// The rules the jobs rest on.

	[Fact]
	public void LandingUpsideDownFallsOverLosesTheJumpsScoreAndGetsUp()
	{
		StartRace("GameScene_USA");
		JumpInAirOffTheKicker();
		World.Run("press " + Skills + "BtnDance", "frames 5", "release " + Skills + "BtnDance");
		// Forward stick from 40 frames on keeps the rider flipping into the landing.
		World.Run("frames 40", "stick 0 1");          // still flipping when it lands
		Until(() => Player.CurrMainState == CharacterContainer.MainState.OnGround, 150, "lands");
		World.Run("stick 0 0", "frames 1");
		// An upside-down landing gives FallOver and loses the jump's score, so the dance's 60 is
		// not paid and the level score stays 0.
		Assert.Equal(CharacterContainer.ChildState.FallOver, Player.CurrChildState);
		Assert.Equal(0, Player.scoreCtrl.LevelScore);
		Until(() => Velocity.magnitude < 0.3f, 60, "it stops");
		// The rider first stops, under 0.3 within 60 frames, then returns to MoveForward within
		// 100.
		Until(() => Player.CurrChildState == CharacterContainer.ChildState.MoveForward, 100, "gets up and rides on");
	}

	[Fact]
	public void ReleasingTheGlideButtonNearTheGroundEndsTheGlide()
	{
		StartRace("GameScene_USA");
		// The glide is started right after the start, close to the ground.
		World.Run("press " + Hud + "BtnGlide", "frames 5");
		Assert.IsType<GlideState>(Player.charMachine.StateMachine.CurState);
		float energy = Player.scoreCtrl.GlideEnergy;
		// Releasing there ends the glide within 2 frames, back in SkiState.
		World.Run("release " + Hud + "BtnGlide", "frames 2");
		Assert.IsType<MStateMachine.SkiState>(Player.charMachine.StateMachine.CurState);
		// The energy is unchanged by the release, and the short glide has already added to the
		// level score.
		Assert.Equal(energy, Player.scoreCtrl.GlideEnergy);
		Assert.True(Player.scoreCtrl.LevelScore > 0, "the glide scored");
	}

	[Fact]
	public void ANonRankLevelRemovesTheAiRacers()
	{
		World.Start(null);
		// A level on the USA map with mode value 1 is selected before the scene loads, so the
		// scene is built for it.
		CommonContainer.Scene.SelectedLevel = new ConfigManager.LevelConfig.LevelInfo
		{
			level_id = 1, map = "USA", level_mode = (ConfigManager.LevelConfig.LevelMode)1,
		};
		Host.LoadScene("GameScene_USA");
		World.Run("frames 2");
		// Two frames after loading, no AINavigation or AIManager is left, and the player still
		// races normally.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<AINavigation>());
		Assert.Null(UnityEngine.Object.FindObjectOfType<AIManager>());
		Until(() => Started, 400, "the race starts all the same");
		World.Run("frames 50");
		Assert.True(PlayerTransform.position.z > 10);
	}

	[Fact]
	public void ClearingKeepsTheBestResultOfALevel()
	{
		World.Start("GameScene_Switzerland");
		MainSceneContainer race = MainSceneContainer.Instance;
		// Results are set by hand and cleared twice, with the second clear worse in rank and score
		// but better in time.
		race.PlayerRank = 2; race.LevelTimeUsed = 20; race.LevelScore = 50;
		race.clearingSystem.Clear();
		race.PlayerRank = 3; race.LevelTimeUsed = 15; race.LevelScore = 40;
		race.clearingSystem.Clear();
		LevelPerform perform = GameData.Instance.playerData.levelPerforms.Find(p => p.Id == 2);
		// Each field keeps its own best: rank 2 (better than 3), time 15 (less than 20), score 50
		// (more than 40), with 2 stars, so the kept fields mix both runs.
		Assert.Equal(new[] { 2, 15, 50, 2 }, new[] { perform.Rank, perform.Time, perform.Score, perform.StarNum });
		// The popup shows the latest clear's rank, 3, not the kept best.
		Assert.Equal("3", World.Get<UILabel>(Popups + "ClearingPopup/lblRank").text);
		World.Run("click " + Popups + "ClearingPopup/BtnBack", "frames 1");
		Assert.Equal(SceneManager.SelectSceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PauseRetryRestartsTheRaceAndMainMenuLeavesForTheSelectScene()
	{
		StartRace("GameScene_Switzerland");
		// Retry from the pause popup restores timeScale 1, shows "3" and puts the player back at z
		// = 0.
		World.Run("frames 20", "key Escape", "frames 2", "click " + Popups + "PausePopup/BtnRetry", "frames 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("3", World.Get<UILabel>(Hud + "lblCountDown").text);
		Assert.Equal(0f, PlayerTransform.position.z);
		Until(() => Started, 400, "the race starts again");
		World.Run("frames 20");
		Assert.True(PlayerTransform.position.z > 3, "and runs");
		World.Run("key Escape", "frames 2");
		// Holds the left race's state machine so its PreState can be checked after the next race
		// starts.
		CharacterMachine left = Player.charMachine;
		// Leaving through Main Menu must log no "[Error]" line, must end on the Select scene with
		// no MainSceneContainer left, and must restore timeScale 1.
		Assert.DoesNotContain("[Error]", DemoTests.Log(() => World.Run("click " + Popups + "PausePopup/BtnMainMenu", "frames 1")));
		Assert.Equal(SceneManager.SelectSceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Null(UnityEngine.Object.FindObjectOfType<MainSceneContainer>());
		Assert.Equal(1f, Time.timeScale);
		Host.LoadScene("GameScene_Switzerland");
		Until(() => Started, 400, "the next race starts");
		Assert.Null(left.StateMachine.PreState);   // the left race's machine was not switched again
	}

	[Fact]
	public void JoystickFollowsDragsWithinItsRimAndCentresOnRelease()
	{
		StartRace("GameScene_USA");
		const string stick = "UIRoot/InputUIContainer/NguiJoystick";
		NGUIJoystick joystick = World.Get<NGUIJoystick>(stick);
		World.Run("press " + stick, "drag " + stick + " 0 50");
		// A 50-unit drag gives 0.5, so the rim is 100 units out.
		Assert.Equal(new Vector2(0, 0.5f), joystick.JoystickAxis);
		// The drags add up: (0, 100) plus (100, 0) makes (100, 100), which is held at the rim at
		// length 1, (0.7071, 0.7071).
		World.Run("drag " + stick + " 0 100", "drag " + stick + " 100 0", "frames 1");
		Assert.True((joystick.JoystickAxis - new Vector2(0.7071f, 0.7071f)).magnitude < 1e-3f, "held at the rim");
		// That axis steers right, at a joystick angle of -45 degrees.
		Assert.Equal(-45f, Player.inputCtrl.joystickAngle, 1);                                   // steering right
		World.Run("drag " + stick + " -100 0");
		// The next drag starts from the held rim point (70.71, 70.71), not from (100, 100): -100
		// in x gives (-29.29, 70.71), an axis of (-0.2929, 0.7071).
		Assert.True((joystick.JoystickAxis - new Vector2(-0.2929f, 0.7071f)).magnitude < 1e-3f, "back from the rim at once");
		World.Run("release " + stick);
		// Releasing recentres the axis to zero.
		Assert.Equal(Vector2.zero, joystick.JoystickAxis);
	}
}
