/*
 * Builds one racer, player or AI, from a chosen character and board in Awake, wiring the models,
 * colliders, hand anchors and layers under this object. It also creates the racer's score manager
 * and character state machine. Game-opening events drive the prepare animations, and Init resets
 * the racer to the track start for a new run. The MainState and ChildState setters both call
 * PlayAudioByState, which picks the player's ground sound from the current pair of states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterContainer : MonoBehaviour {
	
	public MCharacterController charCtrl;
	public GlideController glideCtrl;
	public InputController inputCtrl;
	public CharacterAnimController charAnimCtrl;
	public SkillController skillCtrl;
	public SkillInputManager SkillInputManager;
	public ScoreManager scoreCtrl;
	public CharacterMachine charMachine;
	public CharEffectsCtrl charEffectCtrl;
	public PlayerNavi playerNavi;
	public AINavigation aiNavi;


	private GameObject charObj;
	public GameObject boardObj;
	public Transform boardHead;
	public Transform boardMid;
	public Transform boardTail;
	public Transform leftHand;
	public Transform rightHand;

	public bool IsFinished;
	public bool isAi;
	public Character character;
	public Board board;

	public enum MainState {
		InAir,
		OnGround,
		Finish,
		None,
	}
	public enum ChildState {
		StuntSkill,
		Idle,
		MoveForward,
		SpeedUp,
		TurnLeft,
		TurnRight,
		SlowDown,
		Landing,
		FallOver,
	}
	
	#region 新状态机
	private MainState currMainState;
	public MainState CurrMainState {
		get { return currMainState; }
		set {
			currMainState = value;
			PlayAudioByState ();
		}
	}
	private ChildState currChildState;
	public ChildState CurrChildState {
		get { return currChildState; }
		set {
			currChildState = value;
			PlayAudioByState ();
		}
	}
	#endregion

	// AI components.
	public float aiSpeed = -1;
	public int aiCharId = -1;
	public int aiBoardId = -1;

	/// <summary>
	/// Picks the opening animation in DoPrepareAnim: true plays PrepareJiquan, false plays
	/// PrepareBaishou.
	/// </summary>
	public bool prepareJiquan = true;


	/// <summary>
	/// Awake this instance.
	/// 根据角色获得角色类型。以此类型创建角色预设。
	/// 挂载角色动画组件。
	/// </summary>
	void Awake() {
		#region 根据ai需求挂载不同导航器
		// AI racers index the player-data lists by aiCharId and aiBoardId, treating -1 as 0. The
		// player uses the scene selection and falls back to fixed entries.
		if (isAi) {
			aiNavi = GetComponent<AINavigation>();
			// Special.
			if (aiCharId == -1) {
				Debug.LogWarning("aiCharId!!!");
				aiCharId = 0;
			}
			character = GameData.Instance.playerData.characters[aiCharId];

			if (aiBoardId == -1) {
				aiBoardId = 0;
			}
			board = GameData.Instance.playerData.boards[aiBoardId];
		} else {
			playerNavi = GetComponent<PlayerNavi>();
			// Get the character.
			character = CommonContainer.Scene.SelectedCharacter;
			if (character == null) {
				// Needs at least three characters in the player data, or this index is out of
				// range.
				character = GameData.Instance.playerData.characters[2];
			}

			// Get the board.
			board = CommonContainer.Scene.SelectedBoard;
			if (board == null) {
				// Picks the second-to-last board, so the list must hold at least two boards.
				board = GameData.Instance.playerData.boards[GameData.Instance.playerData.boards.Count - 2];
			}
		}



		#endregion

		#region 将角色构建为游戏对象
		charObj = character.ConstructGameObject();
		charObj.name = character.Name;
		boardObj = board.ConstructGameObject();
		boardObj.name = board.Name;
		#endregion

		// The added animation and skill controllers both get a back-reference to this container,
		// so they can reach the other controllers it holds.
		charObj.AddComponent <CharacterAnimController>();
		charObj.AddComponent <SkillController>();

		charAnimCtrl = charObj.GetComponent<CharacterAnimController>();
		skillCtrl = charObj.GetComponent<SkillController>();
		skillCtrl.charContainer = this;

		#region 挂载角色、滑板、准备阶段的手
		charAnimCtrl.charCtnr = this;
		GameObject innerObj = transform.Find("RollContainer").gameObject;
		innerObj.transform.localRotation = CommonContainer.Constants.InnerObjInitialRotation;
		innerObj.transform.localPosition = CommonContainer.Constants.InnerObjInitialPosition;
		charCtrl.innerObj = innerObj;
		charObj.transform.parent = innerObj.transform;
		charObj.transform.localPosition = CommonContainer.Constants.RealModelInitialPosition;
		charObj.transform.localRotation = CommonContainer.Constants.RealModelInitialRotation;

		// Removes the "board-show" clip from the board's Animation component.
		boardObj.GetComponent<Animation>().RemoveClip("board-show");
		Transform boardContainer = transform.Find("BoardContainer");
		// BoardContainer is moved from this object onto the board, so its capsule collider follows
		// the board model. It is then zeroed and resized.
		boardContainer.parent = boardObj.transform;
		boardContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
		boardContainer.transform.localRotation = Quaternion.identity;
		boardContainer.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.14f, 0f);
		boardContainer.GetComponent<CapsuleCollider>().height = 1.7f;		
		
		// The board takes the pose of the board point in the character's hierarchy, then turns 90
		// degrees about Y. The point is destroyed further down, once its pose has been copied.
		GameObject boardPoint = charObj.transform.Find(CommonContainer.Constants.BoardPath).gameObject;
		boardObj.transform.parent = boardPoint.transform.parent;
		boardObj.transform.localPosition = boardPoint.transform.localPosition;
		boardObj.transform.localRotation = boardPoint.transform.localRotation;
		boardObj.transform.Rotate(0, 90, 0);
		boardHead.parent = boardObj.transform;
		// Head and tail sit 0.75 units either side of the board's centre along its local Z axis,
		// 1.5 units apart, with boardMid left where it was.
		boardHead.transform.SetLocalPositionZ(0.75f);
		boardMid.parent = boardObj.transform;
		boardTail.parent = boardObj.transform;
		boardTail.transform.SetLocalPositionZ(-0.75f);

		// AI不需要手环
		if (!isAi) {
			leftHand.parent = charObj.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand");
			rightHand.parent = charObj.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");
			leftHand.localPosition = Vector3.zero;
			leftHand.localRotation = Quaternion.identity;
			rightHand.localPosition = Vector3.zero;
			rightHand.localRotation = Quaternion.identity;
		}

		Destroy(boardPoint);

		// Both models get the "AI" or "Player" layer, so physics and cameras can tell racers apart
		// by layer.
		CommonContainer.Functions.SetLayerRecursively(charObj, isAi ? LayerMask.NameToLayer("AI") : LayerMask.NameToLayer("Player"));
		CommonContainer.Functions.SetLayerRecursively(boardObj, isAi ? LayerMask.NameToLayer("AI") : LayerMask.NameToLayer("Player"));
		#endregion

		scoreCtrl = new ScoreManager();

		if (!glideCtrl) {
			glideCtrl = GetComponent<GlideController>();
		}

		// The id is 5 for AI and 1 for the player. The machine's constructor looks up its
		// container by this object's name and subscribes its GameStart handler, which OnDestroy
		// removes.
		charMachine = isAi ? new CharacterMachine(5, gameObject.name) : new CharacterMachine(1, gameObject.name);
	}

	void OnEnable() {
		GameEventManager.GameOpenningStart += GameOpenningStart;
		GameEventManager.GameOpenningOver += GameOpenningOver;
	}

	void OnDisable() {
		GameEventManager.GameOpenningStart -= GameOpenningStart;
		GameEventManager.GameOpenningOver -= GameOpenningOver;
	}

	void OnDestroy() {
		GameEventManager.GameStart -= charMachine.GameStart;
	}

	void GameOpenningStart() {
		// Each racer waits its own random delay of 0 to 1.5 seconds, so the prepare animations of
		// different racers do not start together.
		StartCoroutine(DoPrepareAnim(Random.Range(0f, 1.5f)));
	}

	IEnumerator DoPrepareAnim(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		if (prepareJiquan) {
			charAnimCtrl.PrepareJiquan();
		} else {
			charAnimCtrl.PrepareBaishou();
		}
	}

	void GameOpenningOver() {
		charAnimCtrl.MoveForwardAfterPrepare();
		if (charEffectCtrl) {
			charEffectCtrl.Init();
		}
	}

	/// <summary>
	/// Needs Awake to have run first, since it uses charObj, scoreCtrl and charMachine. Moves the
	/// racer to the racetrack start point, restores the inner model transforms, stops the rigidbody
	/// and resets every controller and the navigator.
	/// </summary>
	public void Init() {

		transform.position = MainSceneContainer.Instance.racetrackManager.startPoint.position;
		transform.rotation = MainSceneContainer.Instance.racetrackManager.startPoint.rotation;

		GameObject innerObj = transform.Find("RollContainer").gameObject;
		innerObj.transform.localRotation = CommonContainer.Constants.InnerObjInitialRotation;
		innerObj.transform.localPosition = CommonContainer.Constants.InnerObjInitialPosition;

		charObj.transform.localPosition = CommonContainer.Constants.RealModelInitialPosition;
		charObj.transform.localRotation = CommonContainer.Constants.RealModelInitialRotation;

		GetComponent<Rigidbody>().velocity = Vector3.zero;

		scoreCtrl.Init();
		// Passes null to clear the current state. The machine's GameStart handler later switches
		// it into the ski state.
		charMachine.StateMachine.ChangeState(null);
		charCtrl.Init();
		if (charEffectCtrl) {
			charEffectCtrl.Init();
		}
		charAnimCtrl.Init();
		IsFinished = false;

		if (isAi) {
			aiNavi.Init();
		} else {
			playerNavi.Init();
		}
	}

	public void TriggerLevelFinish() {
		// Repeated finish triggers do nothing after the first call, so CharFinish and the finish
		// state run once per run until Init clears the flag.
		if (IsFinished) {
			return;
		}
		IsFinished = true;
		if (!isAi) {
			playerNavi.isFinished = true;
			// The coroutine yields before raising the event, so the level-finished event is raised
			// at the end of this frame. By then the finish state below has already been entered.
			StartCoroutine(DelayLevelFinish());

			// 保存玩家资料
			MainSceneContainer.Instance.CharFinish(true);
		} else {
			aiNavi.isFinished = true;
			MainSceneContainer.Instance.CharFinish(false);
		}
		charMachine.StateMachine.ChangeState(charMachine.finishState);
	}

	IEnumerator DelayLevelFinish() {
		yield return new WaitForEndOfFrame();
		GameEventManager.TriggerLevelFinished();
	}

	#region 用于播放音效
	/// <summary>
	/// Start at -float.MaxValue so the first check subtracts to a huge positive value and the sound
	/// plays.
	/// </summary>
	private float prevBoostTime = -float.MaxValue;
	private float prevSuperSpeedUpTime = -float.MaxValue;
	/// <summary>
	/// Runs on every state set and affects only the player. Being finished, in the None state or in
	/// the air stops the ground sound. Idle and StuntSkill match no case, so they leave the current
	/// sound unchanged.
	/// </summary>
	public void PlayAudioByState() {
		if (isAi) {
			return;
		}
		// 已完成。
		if (IsFinished) {
			AudioManager.Instance.StopOnGround();
			return;
		}

		// 目前状态无效。
		if (currMainState == MainState.None) {
			AudioManager.Instance.StopOnGround();
			return;
		}

		// 在空中。
		if (currMainState == MainState.InAir) {
			AudioManager.Instance.StopOnGround();
			return;
		}

		switch (currChildState) {
		case ChildState.MoveForward:
		case ChildState.SpeedUp:
		case ChildState.TurnLeft:
		case ChildState.TurnRight:
			// Super speed-up wins over boost, and each is throttled by its own last play time. For
			// example, if Booster.boostDuration were 2 and a boost played at t=10, a move state
			// set at t=11 plays the move-forward sound instead.
			if (charCtrl.shouldSuperSpeedUp && Time.time - prevSuperSpeedUpTime > charCtrl.prevSuperSpeedUpDuration) {
				prevSuperSpeedUpTime = Time.time;
				AudioManager.Instance.PlaySuperSpeedUp(charCtrl.superSpeedUpDuration);
			} else if (charCtrl.shouldBoost && Time.time - prevBoostTime > Booster.boostDuration) {
				prevBoostTime = Time.time;
				AudioManager.Instance.PlayBoost();
			} else {
				AudioManager.Instance.PlayMoveforward();
			}
			break;
		case ChildState.SlowDown:
			AudioManager.Instance.PlaySlowdown();
			break;
		case ChildState.Landing:
			AudioManager.Instance.PlayLanding();
			break;
		case ChildState.FallOver:
			AudioManager.Instance.PlayFalldown();
			break;
		}
	}
	#endregion
}
