// The race scenes (GameScene_USA and the other maps; the level comes from the scene name, MainSceneContainer): the
// player and three AI racers, a racetrack of colliders sloping down over a jump to the finish line, the HUD, the
// popups and the camera, wired the way the race scripts expect. Their own Awake and Start do the rest.
using UnityEngine;

public static class RaceScene
{
	public static readonly string[] Names = { "GameScene_USA", "GameScene_Switzerland", "GameScene_Russia", "GameScene_Britain", "GameScene_Japan" };

	const float trackWidth = 40f;
	static int racetrackLayer;

	public static void Build()
	{
		Prefabs.Register();
		RegisterPrefabs();
		racetrackLayer = LayerMask.NameToLayer("Racetrack");

		// Started straight from the start (no select scene), the player rides the character CharacterContainer falls
		// back to; AIManager.InitAiSkin reads the selection without that fallback.
		if (CommonContainer.Scene.SelectedCharacter == null)
			CommonContainer.Scene.SelectedCharacter = GameData.Instance.playerData.characters[2];

		// The HUD before the racers: InputController takes the joystick and the energy bar in its Awake and OnEnable.
		GameObject uiRoot = new GameObject("UIRoot");
		// Then the container, before the racers: their Awake looks them up in its map, and its Awake sets the AI racers
		// up (AIManager.Init).
		MainSceneContainer main = new GameObject("MainSceneContainer").AddComponent<MainSceneContainer>();
		main.clearingSystem = new GameObject("ClearingSystem").AddComponent<ClearingSystem>();
		main.aiManager = new GameObject("AIManager").AddComponent<AIManager>();
		UIController ui = BuildUI(uiRoot, main);
		main.racetrackManager = BuildTrack(out Vector3 start);

		main.chars = new GameObject[4];
		main.chars[0] = Racer("Player", false, start, ui.skillInputManager);
		float[] aiSides = { -2f, 2f, 4f };
		for (int i = 0; i < 3; i++)
			main.chars[i + 1] = Racer("AiPlayer" + i, true, start + new Vector3(aiSides[i], 0, 0), null);
		main.aiManager.ais = new[] { main.chars[1], main.chars[2], main.chars[3] };
		main.aiManager.aiNavis = System.Array.ConvertAll(main.aiManager.ais, ai => ai.GetComponent<AINavigation>());
		CharacterContainer player = main.chars[0].GetComponent<CharacterContainer>();
		PlayerEffects(player);

		// The camera follows the player's camera target; its first child (the scene camera) holds the radial blur.
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = start + new Vector3(0, 2, -3);
		cam.AddComponent<Camera>();
		main.cameraCtrl = cam.AddComponent<MainCameraController>();
		main.cameraCtrl.target = main.chars[0].transform.Find("CameraTargetTarget");
		main.cameraCtrl.charContainer = player;
		main.cameraCtrl.heightDampingCurve = new AnimationCurve(new Keyframe(0, 2), new Keyframe(3, 6));
		cam.AddComponent<MCameraFade>();

		new GameObject("WeatherSystem").AddComponent<WeatherSystem>();
		new GameObject("GCManager").AddComponent<GCManager>();
		GameCoinManager coins = new GameObject("GameCoinManager").AddComponent<GameCoinManager>();
		main.gameCoinManager = coins;
		for (int i = 0; i < 3; i++)
		{
			GameObject coin = Child("Coin" + i, coins.transform, start + new Vector3(-6f, 1f, 6f + 2f * i));
			coin.AddComponent<SphereCollider>().isTrigger = true;
			coin.AddComponent<CoinTriggerer>();
		}
		// Scenery: a billboard that faces the camera, a flag that watches the player, a banner whose texture scrolls.
		Child("Billboard", null, start + new Vector3(-10f, 3f, 15f)).AddComponent<FacingCamera>();
		Child("Spectator", null, start + new Vector3(12f, 2f, 5f)).AddComponent<SmoothLookAt>().target = main.chars[0].transform;
		GameObject banner = Child("Banner", null, start + new Vector3(0, 6f, 8f));
		banner.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "banner", mainTexture = new Texture2D(4, 4) };
		banner.AddComponent<UVScroll>();
	}

	/// <summary>The scene's own prefabs, registered once per world: the scene camera and the level-1 guides.</summary>
	static void RegisterPrefabs()
	{
		if (Resources.Load("Camera/SceneCamera") != null) return;
		GameObject sceneCamera = Host.CreatePrefab("Camera/SceneCamera", "SceneCamera");
		sceneCamera.AddComponent<Camera>();
		sceneCamera.AddComponent<ImageEffect_RadialBlur>();
		foreach (string guide in new[] { "Flags", "GliderTrigger", "UIGuides", "zGuide_3", "zGuide_4", "zGuide_5", "zGuide_6", "zGuide_7", "zGuide_8" })
			Host.CreatePrefab("Guide/" + guide, guide);
	}

	static GameObject Child(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static GameObject Local(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	#region Racetrack
	/// <summary>
	/// Downhill along +z, about 150 m to the finish: a flat start, slopes easing into 10 degrees, a kicker (tagged
	/// "Feitai", a jump platform) over a 10 m gap and 4 m drop, a steep landing slope, a gentler one and a flat run-out
	/// with the finish line. The checking zones start the player's
	/// wrong-way check after the start and end it before the finish. Returns where the player starts.
	/// </summary>
	static RaceTrackManager BuildTrack(out Vector3 start)
	{
		GameObject root = new GameObject("Racetrack");
		RaceTrackManager manager = root.AddComponent<RaceTrackManager>();
		Local("skybox", root.transform, Vector3.zero);
		Transform points = Local("AiTrackPoints", root.transform, Vector3.zero).transform;

		Vector3 p = new Vector3(0, 60f, -5f);
		// The racers' roots ride 0.8 m above the surface (the rider model hangs 0.8 m below, its board at its feet).
		start = p + new Vector3(0, 0.8f, 5f);
		manager.startPoint = Child("StartPoint", root.transform, start).transform;
		p = Slab(root.transform, "Start", p, 0, 15f, points);
		Vector3 slopeStart = p;
		// Gentle breaks, so the riders stay on the ground over them.
		p = Slab(root.transform, "Slope0", p, 4f, 8f, points);
		p = Slab(root.transform, "Slope1", p, 7f, 8f, points);
		p = Slab(root.transform, "Slope2", p, 10f, 35f, points);
		Zone(root.transform, "CheckWrongWayBegin", slopeStart, 4f, 4f).shouldBeginCheckWrongWay = true;
		p = Slab(root.transform, "Kicker", p, -15f, 6f, points);
		root.transform.Find("Kicker").gameObject.tag = "Feitai";
		p = Slab(root.transform, "Landing", p + new Vector3(0, -4f, 10f), 20f, 20f, points);
		p = Slab(root.transform, "Slope3", p, 10f, 40f, points);
		Vector3 flat = p;
		p = Slab(root.transform, "RunOut", p, 0, 100f, points);
		Zone(root.transform, "CheckWrongWayEnd", flat, 0, 5f).isCancelCheckWrongWay = true;

		// Tall, so a rider flying over the line crosses it too.
		GameObject finish = Child("LevelFinishTrigger", root.transform, flat + new Vector3(0, 30f, 15f));
		BoxCollider line = finish.AddComponent<BoxCollider>();
		line.isTrigger = true;
		line.size = new Vector3(trackWidth, 60f, 2f);
		finish.AddComponent<LevelFinishTrigger>();

		manager.aiTrackPointsRoots = new[] { points };
		return manager;
	}

	/// <summary>A slab of track from start, pitched down by pitch degrees (negative: uphill); its top is the surface.
	/// Adds AI track points along it, about 10 m apart, the last at its end; returns that end.</summary>
	static Vector3 Slab(Transform root, string name, Vector3 start, float pitch, float length, Transform points)
	{
		Quaternion rotation = Quaternion.Euler(pitch, 0, 0);
		Vector3 end = start + rotation * Vector3.forward * length;
		GameObject go = Child(name, root, (start + end) * 0.5f);
		go.transform.rotation = rotation;
		go.layer = racetrackLayer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(trackWidth, 2f, length);
		box.center = new Vector3(0, -1f, 0);
		int n = Mathf.CeilToInt(length / 10f);
		for (int i = 1; i <= n; i++)
			Child("Point" + points.childCount, points, Vector3.Lerp(start, end, (float)i / n) + Vector3.up);
		return end;
	}

	/// <summary>A checking zone across the track, distance along a slab of that pitch from its start.</summary>
	static CheckWrongWayTriggerer Zone(Transform root, string name, Vector3 slabStart, float pitch, float distance)
	{
		Quaternion rotation = Quaternion.Euler(pitch, 0, 0);
		GameObject go = Child(name, root, slabStart + rotation * new Vector3(0, 2f, distance));
		go.transform.rotation = rotation;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(trackWidth, 6f, 3f);
		return go.AddComponent<CheckWrongWayTriggerer>();
	}
	#endregion

	#region Racers
	/// <summary>
	/// A racer: a Rigidbody root with its navigator, controller, container and input; the children the container
	/// builds the rider and board into (RollContainer, BoardContainer with the board's capsule), the camera target,
	/// the controller's ground probes (head, mid, tail: 0.85 m above the board's underside, within the 1 m that counts
	/// as grounded), the board's head, mid and tail
	/// points and the hand props, and the glider. The player also has a trigger of its own, so the wrong-way zones
	/// see "Player".
	/// </summary>
	static GameObject Racer(string name, bool isAi, Vector3 position, SkillInputManager skills)
	{
		GameObject go = Child(name, null, position);
		go.AddComponent<Rigidbody>();
		if (!isAi)
		{
			SphereCollider own = go.AddComponent<SphereCollider>();
			own.isTrigger = true;
			own.radius = 0.5f;
		}
		if (isAi) go.AddComponent<AINavigation>();
		else go.AddComponent<PlayerNavi>();
		MCharacterController ctrl = go.AddComponent<MCharacterController>();
		CharacterContainer container = go.AddComponent<CharacterContainer>();
		InputController input = go.AddComponent<InputController>();
		GlideController glide = go.AddComponent<GlideController>();
		container.isAi = isAi;
		container.charCtrl = ctrl;
		container.inputCtrl = input;
		container.glideCtrl = glide;
		container.SkillInputManager = skills;
		ctrl.charContainer = container;
		ctrl.collideSpeedDownCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		// Tuned for the stand-in's frictionless ground. Each physics step the controller adds snappiness times the gap
		// to its target velocity: above 1 it overshoots (above 2 without bound), so braking, speeding up and turning
		// use 1. The velocity turns to the heading over a few steps, and riding straight on takes a fifth of the
		// sideways slip away each step, or the slip a turn leaves flips from step to step (and grows at the super
		// speed-up's snappiness of 2).
		ctrl.lerpVelo2Facing = true;
		ctrl.turnSnappyness = ctrl.slowDownSnappyness = ctrl.speedUpSnappyness = 1f;
		ctrl.forwardAjustStrength = 10f;

		Transform t = go.transform;
		Local("RollContainer", t, Vector3.zero);
		CapsuleCollider board = Local("BoardContainer", t, Vector3.zero).AddComponent<CapsuleCollider>();
		board.direction = 2;
		board.radius = 0.14f;
		Local("CameraTargetTarget", t, new Vector3(0, 0.6f, 0));
		ctrl.charHead = Local("CharHead", t, new Vector3(0, 0.05f, 0.75f)).transform;
		ctrl.charMid = Local("CharMid", t, new Vector3(0, 0.05f, 0)).transform;
		ctrl.charTail = Local("CharTail", t, new Vector3(0, 0.05f, -0.75f)).transform;
		container.boardHead = Local("BoardHead", t, Vector3.zero).transform;
		container.boardMid = Local("BoardMid", t, Vector3.zero).transform;
		container.boardTail = Local("BoardTail", t, Vector3.zero).transform;
		container.leftHand = Local("LeftHand", t, Vector3.zero).transform;
		container.rightHand = Local("RightHand", t, Vector3.zero).transform;
		glide.glider = Local("Glider", t, new Vector3(0, 1.5f, 0));

		if (isAi)
		{
			AINavigation navi = go.GetComponent<AINavigation>();
			UIBuild.Set(navi, "inputCtrl", input);
			UIBuild.Set(navi, "charContainer", container);
		}
		return go;
	}

	/// <summary>
	/// The player's effects: skid marks, board and hand trails, the speed icon, skid smoke (high-end devices), the slow-
	/// down clip whose length times the braking effect, and the trail line that follows the player (ManualTrail).
	/// </summary>
	static void PlayerEffects(CharacterContainer player)
	{
		Transform t = player.transform;
		CharEffectsCtrl effects = player.gameObject.AddComponent<CharEffectsCtrl>();
		player.charEffectCtrl = effects;
		effects.charContainer = player;
		effects.boardHead = player.boardHead.gameObject;
		effects.boardMid = player.boardMid.gameObject;
		effects.boardTail = player.boardTail.gameObject;
		effects.skidmarks = new GameObject("Skidmarks").AddComponent<Skidmarks>();
		effects.slowdownClip = new AnimationClip("slow-down-left", 0.5f);
		effects.boardFrontTrail = UIBuild.Add<TrailRenderer>(player.boardHead, "FrontTrail");
		effects.boardBackTrail = UIBuild.Add<TrailRenderer>(player.boardTail, "BackTrail");
		effects.leftHandTrail = UIBuild.Add<TrailRenderer>(player.leftHand, "HandTrail");
		effects.rightHandTrail = UIBuild.Add<TrailRenderer>(player.rightHand, "HandTrail");
		effects.skidSmokeLegacy = UIBuild.Add<ParticleEmitter>(t, "SkidSmoke");
		effects.skidSmokeLegacy.gameObject.SetActive(false);
		effects.speedUpImage = Local("SpeedUpImage", t, new Vector3(0, 1f, 1.5f));
		effects.speedUpImage.AddComponent<IgnoreParentScaling>();

		GameObject trail = Local("Trail", player.boardTail, Vector3.zero);
		trail.AddComponent<LineRenderer>();
		ManualTrail manualTrail = trail.AddComponent<ManualTrail>();
		manualTrail.trailResolution = 8;
		manualTrail.offset = 0.2f;
		manualTrail.lagTime = 0.1f;
		manualTrail.cameraPosFwdOffset = 1f;
	}
	#endregion

	#region HUD and popups
	static UIButton Button(Transform parent, string name, EventDelegate.Callback onClick = null)
	{
		UIButton button = UIBuild.Button(parent, name, onClick);
		button.gameObject.AddComponent<UISprite>();
		return button;
	}

	/// <summary>
	/// UIRoot with the joystick container and the HUD (UIController): the energy bar, the count-down, timing and
	/// frame-rate labels, the pause button, the fade texture and the skill buttons; and the popups.
	/// </summary>
	static UIController BuildUI(GameObject uiRoot, MainSceneContainer main)
	{
		Transform root = uiRoot.AddComponent<UIRoot>().transform;
		Local("InputUIContainer", root, Vector3.zero);
		UIBuild.Add<NGUIJoystick>(root.Find("InputUIContainer"), "NguiJoystick").radius = 100f;

		UIController ui = UIBuild.Add<UIController>(root, "UIController");
		Transform t = ui.transform;
		Transform top = Local("TopPanel", t, new Vector3(0, 320f, 0)).transform;
		UISprite energy = UIBuild.Add<UISprite>(top, "sptEnergy");
		foreach (string part in new[] { "sptGlowOut", "sptGlowIn", "sptLightning" }) UIBuild.Add<UISprite>(energy.transform, part);
		energy.gameObject.AddComponent<EnergySpriteManager>();
		ui.timingLabel = UIBuild.Label(top, "lblTiming", "00:00");
		ui.countDownLabel = UIBuild.Label(t, "lblCountDown", "");
		ui.pauseButton = Button(t, "BtnPause");
		UILabel fps = UIBuild.Label(t, "lblFPS", "");
		fps.gameObject.AddComponent<HUDFPS>().fpsLabel = fps;
		UIBuild.Add<UITexture>(t, "texFade");

		SkillInputManager skills = UIBuild.Add<SkillInputManager>(t, "SkillInputManager");
		ui.skillInputManager = skills;
		skills.danceSkillButton = UIBuild.Add<SkillBtn>(skills.transform, "BtnDance");
		skills.leftSkillButton = UIBuild.Add<SkillBtn>(skills.transform, "BtnGrabLeft");
		skills.rightSkillButton = UIBuild.Add<SkillBtn>(skills.transform, "BtnGrabRight");
		skills.jumpButton = UIBuild.Add<JumpBtn>(skills.transform, "BtnJump");
		UIBuild.Add<UISprite>(skills.jumpButton.transform, "sptPressed");
		// Not handed to SkillInputManager, which would keep it hidden: nothing in the race shows it again.
		GlideBtn glide = UIBuild.Add<GlideBtn>(t, "BtnGlide");
		glide.pressingSprite = UIBuild.Add<UISprite>(glide.transform, "sptPressed");

		main.popupManager = BuildPopups(root, main);
		return ui;
	}

	/// <summary>An on/off button of the pause popup: its "On" and "Off" sprites swap (ChangeBtnState).</summary>
	static UIButton Toggle(Transform parent, string name)
	{
		UIButton button = Button(parent, name);
		ChangeBtnState state = button.gameObject.AddComponent<ChangeBtnState>();
		UIBuild.Set(state, "selectedWidget", UIBuild.Add<UISprite>(button.transform, "On"));
		UIBuild.Set(state, "unselectedWidget", UIBuild.Add<UISprite>(button.transform, "Off"));
		return button;
	}

	static PopupManager BuildPopups(Transform root, MainSceneContainer main)
	{
		ClearingSystem clearing = main.clearingSystem;
		PopupManager manager = UIBuild.Add<PopupManager>(root, "PopupManager");

		PausePopup pause = UIBuild.Popup<PausePopup>(manager, "PausePopup");
		foreach (string button in new[] { "resumeButton", "mainMenuButton", "retryButton", "objectiveButton" })
			UIBuild.Set(pause, button, Button(pause.transform, "Btn" + char.ToUpper(button[0]) + button.Substring(1, button.Length - 7)));
		foreach (string button in new[] { "musicButton", "soundButton", "stickOrTiltButton" })
			UIBuild.Set(pause, button, Toggle(pause.transform, "Btn" + char.ToUpper(button[0]) + button.Substring(1, button.Length - 7)));
		manager.pausePopup = pause;
		pause.gameObject.AddComponent<ShowBigBanner>();   // the pause and result screens show the big ad

		PopupBase result = UIBuild.Popup<PopupBase>(manager, "ClearingPopup");
		clearing.rankLabel = UIBuild.Label(result.transform, "lblRank", "");
		clearing.timeLabel = UIBuild.Label(result.transform, "lblTime", "");
		clearing.scoreLabel = UIBuild.Label(result.transform, "lblScore", "");
		Button(result.transform, "BtnRetry", main.Retry);
		Button(result.transform, "BtnBack", SceneManager.SwitchToSelecting);
		manager.clearingPopup = result;
		result.gameObject.AddComponent<ShowBigBanner>();

		ClearingTutorialPopup tutorial = UIBuild.Popup<ClearingTutorialPopup>(manager, "ClearingTutorialPopup");
		tutorial.backButton = Button(tutorial.transform, "BtnBack");
		manager.clearingTutorialPopup = tutorial;

		PopupBase objective = UIBuild.Popup<PopupBase>(manager, "ObjectivePopup");
		manager.objectiveItems = new ObjectiveItem[3];
		for (int i = 0; i < 3; i++)
		{
			ObjectiveItem item = UIBuild.Add<ObjectiveItem>(objective.transform, "Objective" + i);
			UIBuild.Set(item, "content", UIBuild.Label(item.transform, "lblContent", ""));
			UIBuild.Set(item, "finished", Local("Finished", item.transform, Vector3.zero));
			manager.objectiveItems[i] = item;
		}
		manager.objectiveGoButton = Button(objective.transform, "BtnGo");
		manager.objectivePopup = objective;
		return manager;
	}
	#endregion
}
