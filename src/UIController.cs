using UnityEngine;

/// <summary>
/// The race HUD root (under UIRoot). Holds the skill input manager, the pause button, the count-down
/// and timing labels, and the children other scripts look up by path: "TopPanel/sptEnergy"
/// (InputController) and "texFade" (MCameraFade). The pause button stays hidden until the opening
/// is over and never shows while CanShowPauseBtn is false (the in-game tutorial).
/// </summary>
public class UIController : MonoBehaviour
{
	private static UIController _instance;
	public static UIController Instance
	{
		get
		{
			// Other scripts may ask before this one's Awake has run, so the scene is searched.
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(UIController)) as UIController;
			}
			return _instance;
		}
	}

	public SkillInputManager skillInputManager;
	public UIButton pauseButton;
	public UILabel countDownLabel;
	public UILabel timingLabel;

	private bool canShowPauseBtn = true;
	public bool CanShowPauseBtn
	{
		get { return canShowPauseBtn; }
		set
		{
			canShowPauseBtn = value;
			if (!value)
			{
				DisablePauseBtn();
			}
		}
	}

	private bool pauseBtnAdded;

	void Awake()
	{
		_instance = this;
		FindSkillInputManager();
		DisablePauseBtn();
		if (countDownLabel)
		{
			countDownLabel.gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		AddPauseBtnHandler();
		GameEventManager.GameStart += HideCountDownLabel;
	}

	/// <summary>
	/// Fields set after the component was added are taken up here. The count-down label is left as
	/// it is: the count-down may already have started.
	/// </summary>
	void Start()
	{
		FindSkillInputManager();
		AddPauseBtnHandler();
		DisablePauseBtn();
	}

	void OnDisable()
	{
		if (pauseBtnAdded)
		{
			EventDelegate.Remove(pauseButton.onClick, OnPauseBtnClick);
			pauseBtnAdded = false;
		}
		GameEventManager.GameStart -= HideCountDownLabel;
	}

	private void FindSkillInputManager()
	{
		if (!skillInputManager)
		{
			SkillInputManager[] managers = GetComponentsInChildren<SkillInputManager>(true);
			if (managers.Length > 0)
			{
				skillInputManager = managers[0];
			}
		}
	}

	private void AddPauseBtnHandler()
	{
		if (!pauseBtnAdded && pauseButton)
		{
			EventDelegate.Add(pauseButton.onClick, OnPauseBtnClick);
			pauseBtnAdded = true;
		}
	}

	public void EnablePauseBtn()
	{
		if (pauseButton && canShowPauseBtn)
		{
			pauseButton.gameObject.SetActive(true);
		}
	}

	public void DisablePauseBtn()
	{
		if (pauseButton)
		{
			pauseButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the count-down text ("3", "2", "1", "0"); it hides again when the race starts.
	/// </summary>
	public void SetCountDownLabel(string text)
	{
		if (countDownLabel)
		{
			countDownLabel.gameObject.SetActive(true);
			countDownLabel.text = text;
		}
	}

	/// <summary>
	/// Shows the race time as minutes:seconds, e.g. 64 gives "01:04".
	/// </summary>
	public void SetTiming(int seconds)
	{
		if (timingLabel)
		{
			timingLabel.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
		}
	}

	private void HideCountDownLabel()
	{
		if (countDownLabel)
		{
			countDownLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Pausing twice is ignored: the game is already stopped while the pause popup is up.
	/// </summary>
	private void OnPauseBtnClick()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		AudioManager.Instance.PlayBtnSound();
		MainSceneContainer.Instance.GamePause();
	}
}
