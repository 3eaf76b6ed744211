using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's popups as its children and keeps the open ones as a stack (a popup's Show puts
/// it on top, its Hide takes it off). Escape and the popups' close buttons close the top one.
/// It also hands the notifications sent through EventManager to its MessageBoxPopup.
/// </summary>
public class PopupManager : MonoBehaviour
{
	public PopupBase pausePopup;
	public PopupBase ratingPopup;
	/// <summary>
	/// The shop (the select scene's WarehousePopup). Without one, PopupShop opens the select scene
	/// straight on its shop.
	/// </summary>
	public PopupBase shopPopup;
	public PopupBase clearingPopup;
	public PopupBase clearingTutorialPopup;
	/// <summary>
	/// Shows a level's objectives in objectiveItems; its Go button starts the level (or, in the race,
	/// just closes it).
	/// </summary>
	public PopupBase objectivePopup;
	public ObjectiveItem[] objectiveItems;
	public UIButton objectiveGoButton;
	/// <summary>
	/// Receives UINotificaionArgs; if not set, the first MessageBoxPopup among the children.
	/// </summary>
	public MessageBoxPopup messageBoxPopup;

	private readonly List<PopupBase> popups = new List<PopupBase>();
	private System.Action onObjectiveGo;
	private EventManager.EventDelegate<UINotificaionArgs> notificationListener;
	private bool goButtonAdded;

	void OnEnable()
	{
		Register();
	}

	void Start()
	{
		Register();
	}

	void OnDisable()
	{
		if (notificationListener != null)
		{
			EventManager.Instance.RemoveListener(notificationListener);
			notificationListener = null;
		}
	}

	/// <summary>
	/// Fields set after the component was added are seen from Start on.
	/// </summary>
	private void Register()
	{
		if (notificationListener == null)
		{
			if (!messageBoxPopup)
			{
				MessageBoxPopup[] boxes = gameObject.GetComponentsInChildren<MessageBoxPopup>(true);
				if (boxes.Length > 0)
				{
					messageBoxPopup = boxes[0];
				}
			}
			if (messageBoxPopup)
			{
				notificationListener = messageBoxPopup.CallNotification;
				EventManager.Instance.AddListener(notificationListener);
			}
		}
		if (!goButtonAdded && objectiveGoButton)
		{
			EventDelegate.Add(objectiveGoButton.onClick, ObjectiveGo);
			goButtonAdded = true;
		}
	}

	internal void Push(PopupBase popup)
	{
		popups.Remove(popup);
		popups.Add(popup);
	}

	internal void Remove(PopupBase popup)
	{
		popups.Remove(popup);
	}

	public bool Contains(PopupBase popup)
	{
		return popup != null && popups.Contains(popup);
	}

	/// <summary>
	/// Hides the top popup; false when none is open.
	/// </summary>
	public bool CloseTopPopup()
	{
		if (popups.Count == 0)
		{
			return false;
		}
		PopupBase top = popups[popups.Count - 1];
		popups.RemoveAt(popups.Count - 1);
		top.Hide();
		return true;
	}

	public void ClosePopup(PopupBase popup)
	{
		popups.Remove(popup);
		popup.Hide();
	}

	public void PopupPause()
	{
		pausePopup.Show();
	}

	public void PopupRating()
	{
		ratingPopup.Show();
		GameData.Instance.settingData.isRatingShown = true;
		GameData.Instance.settingData.Save(SettingData.prefsKey);
	}

	public void PopupShop()
	{
		if (shopPopup)
		{
			shopPopup.Show();
		}
		else
		{
			SceneManager.ShowShopImmedietlyInSelecting = true;
			SceneManager.SwitchToSelecting();
		}
	}

	/// <summary>
	/// Shows the level's objectives; Go closes the popup and then runs onGo.
	/// </summary>
	public void PopupObjective(System.Action onGo, ConfigManager.LevelConfig.LevelInfo levelInfo)
	{
		onObjectiveGo = onGo;
		ShowObjectives(levelInfo);
	}

	/// <summary>
	/// Shows the objectives of the level being raced; Go only closes the popup.
	/// </summary>
	public void PopupGameObjective(ConfigManager.LevelConfig.LevelInfo levelInfo)
	{
		onObjectiveGo = null;
		ShowObjectives(levelInfo);
	}

	private void ObjectiveGo()
	{
		System.Action go = onObjectiveGo;
		onObjectiveGo = null;
		if (objectivePopup)
		{
			ClosePopup(objectivePopup);
		}
		if (go != null)
		{
			go();
		}
	}

	/// <summary>
	/// The objectives are finishing the race, finishing first (a rank level) or earning two stars,
	/// and earning three stars; each is ticked from the player's record of that level.
	/// </summary>
	private void ShowObjectives(ConfigManager.LevelConfig.LevelInfo levelInfo)
	{
		if (levelInfo == null)
		{
			return;
		}
		LevelPerform perform = null;
		foreach (LevelPerform p in GameData.Instance.playerData.levelPerforms)
		{
			if (p.Id == levelInfo.level_id)
			{
				perform = p;
				break;
			}
		}
		if (perform == null)
		{
			perform = new LevelPerform(levelInfo.level_id);
		}
		bool rank = levelInfo.level_mode == ConfigManager.LevelConfig.LevelMode.Rank;
		string[] texts = { "Finish the race", rank ? "Finish in 1st place" : "Earn 2 stars", "Earn 3 stars" };
		bool[] done = { perform.Finished, rank ? perform.Finished && perform.Rank == 1 : perform.StarNum >= 2, perform.StarNum >= 3 };
		if (objectiveItems != null)
		{
			for (int i = 0; i < objectiveItems.Length; i++)
			{
				if (!objectiveItems[i])
				{
					continue;
				}
				objectiveItems[i].gameObject.SetActive(i < texts.Length);
				if (i < texts.Length)
				{
					objectiveItems[i].SetContent(texts[i], done[i]);
				}
			}
		}
		objectivePopup.Show();
	}
}
