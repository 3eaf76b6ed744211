/*
 * Runs one race level. On Awake it makes itself the scene's single instance, works out which level
 * is being played, indexes the racers by GameObject name and starts the AI. Start fires the
 * opening event and sets up the first-run tutorial. GameEventManager events drive the rest: the
 * end of the opening starts the clock and raises game start, and LevelFinished stops it, copies
 * the player's score and hands off to the clearing system. Other scripts reach it through Instance
 * and report finishes through CharFinish.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainSceneContainer : MonoBehaviour
{
	public int defaultLevelId = 1;

	public float LevelScore = 0;//level score
	public float LevelTimeUsed = 0;// level time used
	public int PlayerRank = 0; //finished by player
	public int PlayerFlagNum = 0;
	public int AiNum = 3;

	public string[] playerNames;

	/// <summary>
	/// Built by InitCharMap in Awake and keyed by each racer GameObject's name; GetCharContainer
	/// returns null until then or for an unknown name.
	/// </summary>
	private Dictionary<string, CharacterContainer> name2CharContainerMap;

    public MainCameraController cameraCtrl;
    public PopupManager popupManager;
    public RaceTrackManager racetrackManager;
    public ClearingSystem clearingSystem;
    public GameCoinManager gameCoinManager;
	private UIController	uiCtrl;

	public GameObject[] chars;
	public AIManager aiManager;

	public bool isFirstEnterLevel = false;

	private static MainSceneContainer _instance;
	/// <summary>
	/// Lazily resolves the singleton: it reuses a component already in the scene, and only if none
	/// exists creates a new GameObject carrying one.
	/// </summary>
	public static MainSceneContainer Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof (MainSceneContainer)) as MainSceneContainer;
				if (!_instance)
				{
					_instance = new GameObject("MainSceneContainer").AddComponent(typeof (MainSceneContainer)) as MainSceneContainer;
				}
			}
			return _instance;
		}
	}

	void OnEnable(){
		GameEventManager.GameOpenningStart += GameOpenningStart;
		GameEventManager.GameOpenningOver += GameOpenningOver;
		GameEventManager.LevelFinished += LevelFinished;
        CommonContainer.Constants.CameraRotateAlongCharacter = true;
	}

	/// <summary>
	/// Removes exactly the handlers OnEnable added, so a disabled or destroyed container is not
	/// called by later events.
	/// </summary>
	void OnDisable(){
		GameEventManager.GameOpenningStart -= GameOpenningStart;
		GameEventManager.GameOpenningOver -= GameOpenningOver;
		GameEventManager.LevelFinished -= LevelFinished;
	}

	private int finishedCharNum = 0;
	public bool isGameFinished = false;

	private bool isGaming = false;
	private float openningTime = 0;
	public ConfigManager.LevelConfig.LevelInfo levelInfo = null;

	/// <summary>
	/// Seconds between the UpdateGameTime calls scheduled in GameOpenningOver.
	/// </summary>
	private float updateGameTimeInterval = 1f;

    /// <summary>
    /// False while the level-1 tutorial runs, so Escape cannot open the pause popup during it.
    /// </summary>
    private bool canBackPause = true;

	void Awake(){
		// A second container destroys its own GameObject at once and skips the rest of setup, so
		// Instance keeps pointing at the first one.
		if(_instance != null && _instance != this) {
			DestroyImmediate(gameObject);
			return;
		} else {
			_instance = this;
		}

        playerNames = new string[]{"Player", "AiPlayer0", "AiPlayer1", "AiPlayer2"};

		// When no level was chosen beforehand, the level comes from the active scene name; any
		// scene not listed falls back to level id 6.
		if (CommonContainer.Scene.SelectedLevel == null) {
            string currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            switch(currentScene)
            {
                case "GameScene_USA":
                    CommonContainer.Scene.SelectedLevel = ConfigManager.levelConfig.GetLevelInfo(1);
                    break;
                case "GameScene_Switzerland":
                    CommonContainer.Scene.SelectedLevel = ConfigManager.levelConfig.GetLevelInfo(2);
                    break;
                case "GameScene_Russia":
                    CommonContainer.Scene.SelectedLevel = ConfigManager.levelConfig.GetLevelInfo(8);
                    break;
                case "GameScene_Britain":
                    CommonContainer.Scene.SelectedLevel = ConfigManager.levelConfig.GetLevelInfo(9);
                    break;
                case "GameScene_Japan":
                    CommonContainer.Scene.SelectedLevel = ConfigManager.levelConfig.GetLevelInfo(10);
                    break;
                default:
                    CommonContainer.Scene.SelectedLevel = ConfigManager.levelConfig.GetLevelInfo(6);
                    break;
            }
		}
		levelInfo = CommonContainer.Scene.SelectedLevel;

		// The map is built here, so this must run before anything calls GetCharContainer.
		InitCharMap();

		uiCtrl = UIController.Instance;

		aiManager.Init();

    	Platform.FlurryLog_EnterLevel(levelInfo.level_id);
		// The entered flag is saved right away, so isFirstEnterLevel is true only on the very
		// first load of this level.
		if(!GameData.Instance.playerData.IsLevelEntered(levelInfo.level_id)) {
			isFirstEnterLevel = true;
			GameData.Instance.playerData.SetLevelEntered(levelInfo.level_id);
			GameData.Instance.playerData.Save(PlayerData.prefsKey);
			Platform.FlurryLog_FirstEnterLevel(levelInfo.level_id);
		}
	}

	void Start(){
		GameEventManager.TriggerGameOpenningStart();
		if(!gameCoinManager) {
			gameCoinManager = GameCoinManager.Instance;
		}

        // The in-game tutorial appears only on level 1 and only until its flag is set; while it
        // runs, both the pause button and Escape pausing are disabled.
        if(levelInfo.level_id == 1 && !GameData.Instance.settingData.isInGameTutorialOver) {
            clearingSystem.ShouldClearTutorial = true;
            uiCtrl.CanShowPauseBtn = false;
            canBackPause = false;
            InitGuide();
        } else {
            clearingSystem.ShouldClearTutorial = false;
            uiCtrl.CanShowPauseBtn = true;
            canBackPause = true;
        }
	}

    void InitGuide()
    {
        // The flag is saved before the guide objects are built, so the tutorial does not come back
        // on a later run of level 1.
        GameData.Instance.settingData.isInGameTutorialOver = true;
        GameData.Instance.settingData.Save(SettingData.prefsKey);
        Instantiate(Resources.Load("Guide/Flags"));
        Instantiate(Resources.Load("Guide/GliderTrigger"));
        GameObject uiGuide = Instantiate(Resources.Load("Guide/UIGuides")) as GameObject;
        if(uiGuide != null) {
            uiGuide.name = "UIGuides";
            uiGuide.transform.parent = uiCtrl.transform;
            uiGuide.transform.localPosition = new Vector3(0F, 30F, 0F);
            uiGuide.transform.localScale = Vector3.one;
            uiGuide.transform.localRotation = Quaternion.identity;
            uiGuide.SetActiveRecursively(false);
        }

        Instantiate(Resources.Load("Guide/zGuide_3"));
        Instantiate(Resources.Load("Guide/zGuide_4"));
        Instantiate(Resources.Load("Guide/zGuide_5"));
        Instantiate(Resources.Load("Guide/zGuide_6"));
        Instantiate(Resources.Load("Guide/zGuide_7"));
        Instantiate(Resources.Load("Guide/zGuide_8"));
    }

	public void Init(){
		finishedCharNum = 0;
		PlayerRank = 0;
		isGameFinished = false;
	}

	public void Retry() {
		// Restores normal time first, since GamePause sets the time scale to 0.
		Time.timeScale = 1;
		GetCharContainer("Player").charMachine.StateMachine.ChangeState(null);
        SceneManager.SwitchToGame();
	}

	private void InitCharMap(){
		name2CharContainerMap = new Dictionary<string, CharacterContainer>();
		for(int i = 0; i < chars.Length; i++){
			CharacterContainer cc = chars[i].GetComponent<CharacterContainer>();
			name2CharContainerMap.Add(chars[i].name, cc);
			// Alternates the flag by array order: chars[0] and chars[2] get false, chars[1] and
			// chars[3] get true.
			cc.prepareJiquan = (i % 2 == 0) ? false : true;
		}
	}

	public CharacterContainer GetCharContainer(string charName){
		if(name2CharContainerMap != null && name2CharContainerMap.ContainsKey(charName))
		{
			return name2CharContainerMap[charName];
		}
		else 
			return null;
	}

	public void GamePause(){
		Time.timeScale = 0;
		popupManager.PopupPause();
	}

	private void UpdateGameTime(){
		if(isGaming) {
			// Time.time stops while the time scale is 0, so paused time is not counted. Example:
			// opening over at 12.3 s and now 47.6 s gives 35.3 s used, shown as 35.
			LevelTimeUsed = Time.time - openningTime;
			uiCtrl.SetTiming(Mathf.RoundToInt(LevelTimeUsed));
		}
	}

	void Update(){
		if(isGaming && Time.frameCount % 30 == 0){
			System.GC.Collect();
		}

		// Escape does nothing while a clearing popup is shown; otherwise it first tries to close
		// the top popup, and pauses only if none was closed, the race is running and back-pause is
		// allowed.
		if (Input.GetKeyDown(KeyCode.Escape)) {
            if(popupManager.Contains(popupManager.clearingPopup) ||
               popupManager.Contains(popupManager.clearingTutorialPopup)) return;
			if (isGaming && !popupManager.CloseTopPopup() && canBackPause) {
				GamePause();
			}
		}
	}

	/// <summary>
	/// Each racer reports as it finishes, and the player's rank is the finish count at that moment:
	/// if two AI finish first, the player gets rank 3.
	/// </summary>
	public void CharFinish(bool isPlayer){
		finishedCharNum  ++;
		if(isPlayer) 
		{
			PlayerRank = finishedCharNum;
		}
	}

	/// <summary>
	/// Clearing isGaming stops the timer updates, and the player's score is copied before the
	/// clearing system runs.
	/// </summary>
	private void LevelFinished(){
        AudioManager.Instance.PlayGameFinishedMusic();
		isGameFinished = true;
 		isGaming = false;
		LevelScore = GetCharContainer("Player").scoreCtrl.LevelScore;
		uiCtrl.DisablePauseBtn();
        clearingSystem.Clear();
	}

	private void GameOpenningOver(){
		isGaming = true;
		openningTime = Time.time; 
		// Starts the once-per-second clock right away; GameStart is raised only after the timer
		// and pause button are set up.
		InvokeRepeating("UpdateGameTime", 0, updateGameTimeInterval);
		uiCtrl.EnablePauseBtn();
		GameEventManager.TriggerGameStart();
	}

	private void GameOpenningStart(){
	}

	public void CountDown(int num)
	{
		// Zero is the last count and plays the go sound instead of the tick.
		if(num != 0)
		{
			AudioManager.Instance.PlayCountdown();
		}
		else
		{
			AudioManager.Instance.PlayCountdownGo();
		}
		uiCtrl.SetCountDownLabel(num.ToString());
	}

}
