/*
 * Runs the main menu scene as a single instance. On first launch it sets a 48-hour offer deadline.
 * On stronger devices it reuses or creates the audio manager and snow effect, and on weaker ones
 * it turns music and sound off. It starts the tutorial guide while the tutorial is unfinished, may
 * show a full-screen ad, and builds hidden preview models of every owned board and character under
 * playerObj, showing only the selected ones. Escape closes the top popup or goes back a scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuSceneMgr : MonoBehaviour {

	#region 与LoadingUI有关
	private GameObject audioManagerObj;
	private GameObject snowEffectObj;
	#endregion

	public PopupManager popMgr;
	public BeginningUIController beginningUiCtrl;

	private static MainMenuSceneMgr _instance;
	/// <summary>
	/// Returns the scene's instance, searching for one and else creating a new GameObject with this
	/// component.
	/// </summary>
	public static MainMenuSceneMgr Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof (MainMenuSceneMgr)) as MainMenuSceneMgr;
				if (!_instance)
				{
					GameObject container = new GameObject();
					container.name = CommonContainer.Constants.MainMenuSceneMgrName;
					_instance = container.AddComponent(typeof (MainMenuSceneMgr)) as MainMenuSceneMgr;
				}
			}         
			return _instance;
		}
	}

	/// <summary>
	/// A second instance destroys its whole GameObject at once and skips the first-launch setup.
	/// </summary>
	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		_instance = this;
		// Clearing and saving the flag makes this block run only on the first launch.
		if (GameData.Instance.settingData.isFirstOpenGame)
		{
			GameData.Instance.settingData.limitedTimeOfferEndTime = System.DateTime.Now + new System.TimeSpan(48, 0, 0);
			GameData.Instance.settingData.isFirstOpenGame = false;
			GameData.Instance.settingData.Save(SettingData.prefsKey);

			Platform.FlurryLog_FirstEnterGame();
		}

	}

	// Use this for initialization
	void Start () {

		if (PerformManager.IsHighPerform() || PerformManager.IsMiddlePerform())
		{
			// Instantiate adds "(Clone)" to names, so this finds a manager left by an earlier
			// Instantiate. Only a newly made one gets the loaded message.
			audioManagerObj = GameObject.Find("AudioManager(Clone)");
			if (!audioManagerObj)
			{
				audioManagerObj = Instantiate(Resources.Load("Audio/AudioManager")) as GameObject;
				if (audioManagerObj)
				{
					StartCoroutine(DelaySendMessage(audioManagerObj));
				}
			}
			snowEffectObj = GameObject.Find("SnowEffect(Clone)");
			if (!snowEffectObj)
			{
				snowEffectObj = Instantiate(Resources.Load("Effects/SnowEffect")) as GameObject;
			}
		}else
		{
			GameData.Instance.settingData.musicOn = false;
			GameData.Instance.settingData.soundOn = false;
		}
		//****************************增加进入MainMenu时，检查并播放新手指引*****************************
		if (!GameData.Instance.settingData.isInGameTutorialOver)
		{
			// If a GuideManager already exists, Start returns here, so the ad, boards and
			// characters are not set up in that case.
			Object guideManageObj = FindObjectOfType(typeof (GuideManager));
			
			if (guideManageObj)
			{
				return;
			}
			
			GameObject tmp = Instantiate(Resources.Load("Guide/GuideManager")) as GameObject;
			if (tmp)
			{
				tmp.name = "GuideManager";
			}
		}
		StartCoroutine(DelayShowAd());
		// The lowest tier loads no preview models and instead removes the slot button.
		if (PerformManager.IsSuperWorstPerform())
		{
			InitSuperWorst();
		}
		else
		{
			LoadBoards();
			LoadCharacters();
		}
	}

	private void InitSuperWorst()
	{
		if (beginningUiCtrl.slotButton.gameObject)
		{
			Destroy(beginningUiCtrl.slotButton.gameObject);
		}
	}

	/// <summary>
	/// Waits one frame. The ad shows only when the game has been opened more than once, and the
	/// static flag limits it to one showing per run.
	/// </summary>
	IEnumerator DelayShowAd()
	{
		yield return new WaitForEndOfFrame();
		Debug.LogError("OpenGameCnt: " + GameData.Instance.settingData.openGameCnt);
		if (GameData.Instance.settingData.openGameCnt > 1 && !Platform.isFullScreenSmallShowed)
		{
			Platform.isFullScreenSmallShowed = true;
			Platform.ShowFullScreenSmall();
		}
	}

	/// <summary>
	/// Delays the message by one frame, after the new AudioManager's own start-up frame.
	/// </summary>
	IEnumerator DelaySendMessage(GameObject go)
	{
		yield return new WaitForEndOfFrame();
		go.SendMessage("MainMenuLevelLoaded",SendMessageOptions.DontRequireReceiver);
	}

	// Update is called once per frame
	void Update () {
		// Escape is ignored until the tutorial is over. The top popup closes first, and only with
		// none open does the scene go back.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.LogWarning("Pressed ESC");
			if (GameData.Instance.settingData.isInGameTutorialOver)
			{
				Debug.LogWarning("Tutorial is over, back");
				if (!popMgr.CloseTopPopup())
				{
					Debug.LogWarning("No appearing popup, goback");
					SceneManager.Back();
				}
			}
		}
	}

	public List<Character> chars;
	public GameObject[] charObjs;
	
	public List<Board> boards;
	public GameObject[] boardObjs;
	
	public GameObject playerObj;
	
	/// <summary>
	/// One model per owned character, at index i of charObjs. Each sits at playerObj's origin,
	/// turned 180 degrees, at half scale, with its idle clip set to loop and the model hidden.
	/// </summary>
	void LoadCharacters()
	{
		chars = GameData.Instance.playerData.characters;
		charObjs = new GameObject[chars.Count];
		for (int i = 0; i < chars.Count; i ++)
		{
			GameObject go = chars[i].ConstructGameObject();
			if (go)
			{
				charObjs[i] = go;
				
				go.transform.parent = playerObj.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.Euler(0, 180, 0);
				go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				go.GetComponent<Animation>().wrapMode = WrapMode.Loop;
				go.GetComponent<Animation>().clip = go.GetComponent<Animation>()["xuanren-zhangwang"].clip;
				
				go.SetActiveRecursively(false);

		
				//-----卸载预制体上面的board-----//
				GameObject boardNeedDestroy = go.transform.Find(CommonContainer.Constants.BoardPath).gameObject;
				if (boardNeedDestroy)
				{
					Destroy(boardNeedDestroy);
				}
				
			}
		}
		// Shows the profile's rider, looping its clip.
		GameObject selected = charObjs[GameData.Instance.playerData.selectedCharIdx];
		selected.SetActiveRecursively(true);
		selected.GetComponent<Animation>().Play();
	}
	
	/// <summary>
	/// Same as LoadCharacters for boards, placed to the side of the rider; Start calls it first,
	/// and both need playerObj assigned.
	/// </summary>
	void LoadBoards()
	{
		boards = GameData.Instance.playerData.boards;
		boardObjs = new GameObject[boards.Count];
		
		for (int i = 0; i < boards.Count; i ++)
		{
			GameObject temp = boards[i].ConstructGameObject();
			
			if (temp)
			{
				boardObjs[i] = temp;
				
				temp.transform.parent = playerObj.transform;
				temp.transform.localPosition = new Vector3(3.7f, 1.4f, -1f);
				temp.transform.localRotation = Quaternion.Euler(0, 180, 0);
				temp.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				temp.GetComponent<Animation>().wrapMode = WrapMode.Loop;
				temp.GetComponent<Animation>().clip = temp.GetComponent<Animation>()["board-show"].clip;
				
				temp.SetActiveRecursively(false);
			}
		}
		// Shows the profile's board, looping its clip.
		GameObject selected = boardObjs[GameData.Instance.playerData.selectedBoardIdx];
		selected.SetActiveRecursively(true);
		selected.GetComponent<Animation>().Play();
	}
}
