/*
 * Builds a player's default save state from the game config: starting coin and sp, a Character per
 * configured name, a Board per configured board and a LevelPerform per level entry. Level ids are
 * 1-based, so entry flags are indexed by id minus one. The constructor must fill levelPerforms
 * before it sizes levelEntered.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : RWData
{
	public static readonly string prefsKey = "PlayerData";
	public string name;
	public long coin;
	public long sp;
	public List<Character> characters;
	public List<Board> boards;
	public List<LevelPerform> levelPerforms;
	public int selectedCharIdx;
	public int selectedBoardIdx;
	public int selectedLevelId;
	public int highestLevelId;
	public int dailyBonusProgress;//每日任务进度
	public long lastDailyBonusTime;//上次领取任务奖励的时间
	public long lastBonusLevelTime;//上次领取特殊关卡的时间
	public int lastFreeCoinCountOfDay;
	public bool[] levelEntered;//记录玩家是否进入过每个关卡

	/// <summary>
	/// New players start with 2000 coin, sp 1, the first character and board selected, level 1 both
	/// selected and highest, and daily bonus progress 3.
	/// </summary>
	public PlayerData()
	{
		this.name = string.Empty;
		this.coin = 2000;
		this.sp = 1;

		this.InitOwningChars();
		this.InitOwningBoards();
		this.InitLevelPerforms();

		this.selectedCharIdx = 0;
		this.selectedBoardIdx = 0;
		this.selectedLevelId = 1;
		this.highestLevelId = 1;
		
		this.dailyBonusProgress = 3;
		// -1 marks each bonus time as never claimed.
		this.lastDailyBonusTime = -1;
		this.lastBonusLevelTime = -1;
		
		// Sized from levelPerforms, so InitLevelPerforms must have run above; this gives one flag
		// per configured level.
		this.levelEntered = new bool[this.levelPerforms.Count];
		for(int i = 0; i < this.levelEntered.Length; i++)
			this.levelEntered[i] = false;
	}

	public bool IsLevelEntered(int levelId)
	{
		// Level 1 reads index 0.
		return this.levelEntered[levelId - 1];
	}

	public void SetLevelEntered(int levelId)
	{
		// Out-of-range ids only log an error and leave the flags unchanged; with 10 levels,
		// levelId 11 gives index 10 and is rejected.
		int index = levelId - 1;
		if(index >= 0 && index < this.levelEntered.Length)
			this.levelEntered[index] = true;
		else
			Debug.LogError("SetLevelEntered--levelId illegal!");
	}

	private void InitLevelPerforms()
	{
		int levelCount = ConfigManager.levelConfig.levelConfigs.Count;
		this.levelPerforms = new List<LevelPerform>();
		for(int i = 0; i < levelCount; i++)
		{
            LevelPerform levelPerform = new LevelPerform(ConfigManager.levelConfig.levelConfigs[i].level_id);
			this.levelPerforms.Add(levelPerform);
		}
	}

	//对于低端机，我们要删除成就数据
	public void ConfigLevelPerformForLowPerformDevice()
	{
		// Creates the list if it is missing, then discards the existing records and refills it
		// with fresh ones.
		if(this.levelPerforms == null)
			this.levelPerforms = new List<LevelPerform>();
		this.levelPerforms.Clear();
		int levelCount = ConfigManager.levelConfig.levelConfigs.Count;
		for(int i = 0; i < levelCount; i++)
		{
			LevelPerform levelPerform = new LevelPerform(ConfigManager.levelConfig.levelConfigs[i].level_id);
			this.levelPerforms.Add(levelPerform);
		}
	}

	private void InitOwningChars()
	{
		// The count comes from names, and the speed, gravity, limit and owned arrays are read at
		// the same index, so each must be at least as long.
		int charCount = ConfigManager.charactersConfig.names.Length;
		this.characters = new List<Character>();
		
		for (int i = 0; i < charCount; i++)
		{
			Character.Attributes attributes = new Character.Attributes();
			attributes.maxForwardSpeed = ConfigManager.charactersConfig.moveSpeeds[i];
			attributes.skillingSpeed = ConfigManager.charactersConfig.rollSpeeds[i];
			attributes.inAirGravAcc = ConfigManager.charactersConfig.inAirGravAcc[i];
			
			Character.Attributes attributesLimit = new Character.Attributes();
			attributesLimit.maxForwardSpeed = ConfigManager.charactersConfig.limitMoveSpeeds[i];
			attributesLimit.skillingSpeed = ConfigManager.charactersConfig.limitRollSpeeds[i];
			attributesLimit.inAirGravAcc = ConfigManager.charactersConfig.limitInAirGravAcc[i];
			Character character = new Character(i, ConfigManager.charactersConfig.names[i],
			                                    attributes,
                                              attributesLimit,
			                                    ConfigManager.charactersConfig.owned[i]);
			this.characters.Add(character);
		}
	}

	private void InitOwningBoards()
	{
		int boardCount = ConfigManager.boardConfig.names.Length;
		this.boards = new List<Board>();

		for (int i = 0; i < boardCount; i++)
		{
			// The loop index becomes the board id, with name and ownership read from parallel
			// config arrays.
			Board board = new Board(i, ConfigManager.boardConfig.names[i], 
			                        ConfigManager.boardConfig.owned[i]);
			this.boards.Add(board);
		}
	}
}
