/*
 * Drives the race's AI opponents. Init either sets up each AI object from the level data for
 * ranked races or, in any other mode, destroys the AI objects and this manager. From Awake, a
 * repeating invoke steps through the AINavigation array one entry per tick, so the navigation work
 * is spread over time instead of running all at once. Skin assignment works on the
 * CharacterContainer list that Init fills, moving any AI off the skin the player chose.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI管理，负责每个AI动作
/// </summary>
public class AIManager : MonoBehaviour
{

    /// <summary>
    /// ai数据
    /// </summary>
    public ConfigManager.LevelConfig.LevelInfo levelInfo;

    /// <summary>
    /// 默认创建的ai对象
    /// </summary>
    public GameObject[] ais;

    /// <summary>
    /// Ai行走轨道管理
    /// </summary>
    public AINavigation[] aiNavis;
    /// <summary>
    /// Round-robin cursor into aiNavis; with three navigators and a 0.15 s interval, each one
    /// updates every 0.45 s.
    /// </summary>
    private int currUpdateAiIdx = 0;
    private List<CharacterContainer> charCtnrs = new List<CharacterContainer>();
    /// <summary>
    /// 启动ai的分批更新
    /// </summary>
    void Awake()
    {
        InitAiNavi();
    }

    /// <summary>
    /// 暂时Ai动画由AI行走脚本直接使用，非状态机
    /// </summary>
	void Start()
    {

    }

    /// <summary>
    /// 分批执行ai动作
    /// </summary>
    void InitAiNavi()
    {
        // The first call comes after one second, then one every 0.15 s. The method is looked up by
        // its name string, so renaming AiUpdate would stop the calls.
        InvokeRepeating("AiUpdate", 1f, 0.15f);
    }

    /// <summary>
    /// 根据玩家的选择，调整ais的皮肤（玩家选了哪个皮肤，相应ai会换成其它皮肤，保证每个皮肤都得到使用）
    /// </summary>
    void InitAiSkin()
    {
        List<Character> characters = GameData.Instance.playerData.characters;
        int characterId = CommonContainer.Scene.SelectedCharacter.Id;
        for (int i = 0; i < charCtnrs.Count; i++)
        {
            // aiCharId is an index into the player's character list, compared here with the
            // selected character's Id, so only AIs whose indexed character matches the player's
            // pick are moved.
            if (characters[charCtnrs[i].aiCharId].Id == characterId)
            {
                //本身有皮肤，则将其替换掉，如果已经被用了，则继续往后顺
                charCtnrs[i].aiCharId = ++charCtnrs[i].aiCharId % characters.Count;
                // Steps forward cyclically until the index is neither the player's character nor
                // held by another AI. With four characters, the player on index 1 and another AI
                // on 2, an AI on 1 moves to 2 and then to 3.
                while (characters[charCtnrs[i].aiCharId].Id == characterId || IsRepeated(charCtnrs[i].aiCharId, i))
                {
                    charCtnrs[i].aiCharId = ++charCtnrs[i].aiCharId % characters.Count;
                }
            }
        }
    }

    /// <summary>
    /// id是否重复？
    /// </summary>
    /// <param name="id"></param>
    /// <param name="except"></param>
    /// <returns></returns>
    bool IsRepeated(int id, int except)
    {
        bool repeated = false;
        // Linear scan over all AIs that skips the one at except, so an AI never counts as a
        // duplicate of itself.
        for (int i = 0; i < charCtnrs.Count; i++)
        {
            if (except != i && charCtnrs[i].aiCharId == id)
            {
                repeated = true;
                break;
            }
        }
        return repeated;
    }

    /// <summary>
    /// 初始化ai对象
    /// </summary>
    public void Init()
    {
        if (levelInfo == null)
        {
            levelInfo = MainSceneContainer.Instance.levelInfo;
        }
        if (levelInfo.level_mode == ConfigManager.LevelConfig.LevelMode.Rank)
        {
            int index = 0;
            for (int i = 0; i < ais.Length; i++)
            {
                CharacterContainer aiCC = ais[i].GetComponent<CharacterContainer>();
                // Config ids start at 1 while the AI ids are list indices, hence the minus one.
                // index runs in step with i, so levelInfo.ais needs at least as many entries as
                // ais.
                aiCC.aiCharId = levelInfo.ais[index].char_id - 1;
                aiCC.aiBoardId = levelInfo.ais[index].board_id - 1;
                aiCC.aiSpeed = (float)levelInfo.ais[index].speed;
                index++;
                charCtnrs.Add(aiCC);
            }
            // Runs after the loop because duplicate checks need every container already in
            // charCtnrs.
            InitAiSkin();
            // AINavigation reads this flag only in its Start, so the alternate track is chosen
            // only if Init runs before that Start.
            aiNavis[aiNavis.Length - 1].UseAnotherWayIfCan = true;
        }
        else
        {
            //关卡模式下，清除关卡中AI对象
            for (int i = ais.Length - 1; i >= 0; i--)
            {
                DestroyImmediate(ais[i]);
            }
            ais = null;
            // Destroying the manager also ends its repeating AiUpdate invoke.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 分批执行ai动作
    /// </summary>
    void AiUpdate()
    {
        //遍历AINavigation
        aiNavis[currUpdateAiIdx].AiUpdate();
        currUpdateAiIdx++;
        if (currUpdateAiIdx > aiNavis.Length - 1)
        {
            currUpdateAiIdx = 0;
        }
    }
}
