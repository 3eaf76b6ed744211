using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The select scene's container and singleton: the level list (selectRace), the warehouse's
/// character and board panel with the model shown in it (selectChar), and the start of the chosen race.
/// </summary>
public class SelectSceneContainer : MonoBehaviour
{
	public PopupManager popupManager;
	public SelectChar selectChar = new SelectChar();
	public SelectRace selectRace = new SelectRace();
	/// <summary>
	/// The price of each board, by board index (the boards' config has none).
	/// </summary>
	public int[] boardPrices = new int[0];

	private static SelectSceneContainer _instance;
	public static SelectSceneContainer Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(SelectSceneContainer)) as SelectSceneContainer;
				if (!_instance)
				{
					_instance = new GameObject("SelectSceneContainer").AddComponent(typeof(SelectSceneContainer)) as SelectSceneContainer;
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		_instance = this;
	}

	/// <summary>
	/// Fills the level tiles, then opens the shop at once when the main menu asked for it.
	/// </summary>
	void Start()
	{
		selectRace.Init(this);
		if (SceneManager.ShowShopImmedietlyInSelecting && popupManager)
		{
			popupManager.PopupShop();
		}
	}

	/// <summary>
	/// The selected level, the player's selected character and board go into CommonContainer.Scene
	/// and that level's race scene loads.
	/// </summary>
	public void GoPlay()
	{
		ConfigManager.LevelConfig.LevelInfo level = selectRace.SelectingLevel;
		PlayerData playerData = GameData.Instance.playerData;
		CommonContainer.Scene.SelectedLevel = level;
		CommonContainer.Scene.SelectedCharacter = playerData.characters[Mathf.Clamp(playerData.selectedCharIdx, 0, playerData.characters.Count - 1)];
		CommonContainer.Scene.SelectedBoard = playerData.boards[Mathf.Clamp(playerData.selectedBoardIdx, 0, playerData.boards.Count - 1)];
		playerData.selectedLevelId = level.level_id;
		playerData.Save(PlayerData.prefsKey);
		SceneManager.SwitchToGame();
	}

	/// <summary>
	/// Shows the character panel on the player's selected character.
	/// </summary>
	public void OnShowCharPanel()
	{
		OnShowCharPanel(true, GameData.Instance.playerData.selectedCharIdx);
	}

	public void OnShowCharPanel(bool isChar, int idx)
	{
		selectChar.Show(isChar, idx);
	}

	public void OnHideCharPanel()
	{
		selectChar.Hide();
	}

	/// <summary>
	/// 1: a character the player lacks and can afford exists, -1: only such a board, 0: neither.
	/// </summary>
	public int ShouldShowCharOrBoardOrNot
	{
		get
		{
			if (MostExpensiveCharIdx >= 0) return 1;
			if (MostExpensiveBoardIdx >= 0) return -1;
			return 0;
		}
	}

	/// <summary>
	/// The index of the dearest character the player lacks and has the coins for; -1 if none.
	/// </summary>
	public int MostExpensiveCharIdx
	{
		get
		{
			List<Character> characters = GameData.Instance.playerData.characters;
			int[] prices = new int[characters.Count];
			bool[] owned = new bool[characters.Count];
			for (int i = 0; i < characters.Count; i++)
			{
				owned[i] = characters[i].OwnedByPlayer;
				prices[i] = owned[i] ? 0 : characters[i].Price;
			}
			return MostExpensiveAffordable(prices, owned);
		}
	}

	/// <summary>
	/// The index of the dearest board the player lacks and has the coins for (prices from
	/// boardPrices); -1 if none.
	/// </summary>
	public int MostExpensiveBoardIdx
	{
		get
		{
			List<Board> boards = GameData.Instance.playerData.boards;
			int[] prices = new int[boards.Count];
			bool[] owned = new bool[boards.Count];
			for (int i = 0; i < boards.Count; i++)
			{
				// A board without a price is not for sale.
				owned[i] = boards[i].OwnedByPlayer || boardPrices == null || i >= boardPrices.Length;
				prices[i] = owned[i] ? 0 : boardPrices[i];
			}
			return MostExpensiveAffordable(prices, owned);
		}
	}

	private static int MostExpensiveAffordable(int[] prices, bool[] owned)
	{
		long coin = GameData.Instance.playerData.coin;
		int best = -1;
		for (int i = 0; i < prices.Length; i++)
		{
			if (!owned[i] && prices[i] <= coin && (best < 0 || prices[i] > prices[best]))
			{
				best = i;
			}
		}
		return best;
	}

	/// <summary>
	/// The warehouse's panels and the model shown in them: charPanel for characters, boardPanel for
	/// boards (charPanel serves both when boardPanel is not set). Models are built on first show under
	/// modelParent, facing the camera.
	/// </summary>
	[System.Serializable]
	public class SelectChar
	{
		public GameObject charPanel;
		public GameObject boardPanel;
		public Transform modelParent;

		private readonly Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();
		private GameObject shownModel;

		/// <summary>
		/// The model shown now (the character's, or the board's on the board panel); null while the
		/// panel is hidden.
		/// </summary>
		public GameObject GetSelectingCharObj()
		{
			return shownModel;
		}

		internal void Show(bool isChar, int idx)
		{
			if (charPanel)
			{
				charPanel.SetActive(isChar || !boardPanel);
			}
			if (boardPanel)
			{
				boardPanel.SetActive(!isChar);
			}
			if (shownModel)
			{
				shownModel.SetActive(false);
			}
			shownModel = Model(isChar, idx);
			if (shownModel)
			{
				shownModel.SetActive(true);
			}
		}

		internal void Hide()
		{
			if (charPanel)
			{
				charPanel.SetActive(false);
			}
			if (boardPanel)
			{
				boardPanel.SetActive(false);
			}
			if (shownModel)
			{
				shownModel.SetActive(false);
			}
			shownModel = null;
		}

		private GameObject Model(bool isChar, int idx)
		{
			PlayerData playerData = GameData.Instance.playerData;
			int count = isChar ? playerData.characters.Count : playerData.boards.Count;
			if (count == 0)
			{
				return null;
			}
			idx = Mathf.Clamp(idx, 0, count - 1);
			string key = (isChar ? "char" : "board") + idx;
			GameObject model;
			if (!models.TryGetValue(key, out model) || !model)
			{
				model = isChar ? playerData.characters[idx].ConstructGameObject() : playerData.boards[idx].ConstructGameObject();
				if (model && modelParent)
				{
					model.transform.parent = modelParent;
					model.transform.localPosition = Vector3.zero;
					model.transform.localRotation = Quaternion.Euler(0, 180, 0);
				}
				models[key] = model;
			}
			return model;
		}
	}

	/// <summary>
	/// The level list: each tile of levelItems (or, if not set, the container's LevelItem children)
	/// gets the configured level of its index and the player's record of it. SelectingLevel is the
	/// level chosen now; the tile of the highest unlocked level sets it first.
	/// </summary>
	[System.Serializable]
	public class SelectRace
	{
		public LevelItem[] levelItems;
		public ConfigManager.LevelConfig.LevelInfo SelectingLevel;

		internal void Init(Component owner)
		{
			if (levelItems == null || levelItems.Length == 0)
			{
				levelItems = owner.GetComponentsInChildren<LevelItem>();
			}
			List<ConfigManager.LevelConfig.LevelInfo> levels = ConfigManager.levelConfig.levelConfigs;
			List<LevelPerform> performs = GameData.Instance.playerData.levelPerforms;
			for (int i = 0; i < levelItems.Length && i < levels.Count; i++)
			{
				LevelPerform perform = performs.Find(p => p.Id == levels[i].level_id);
				levelItems[i].Set(perform ?? new LevelPerform(levels[i].level_id), levels[i]);
			}
		}
	}
}
