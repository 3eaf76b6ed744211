using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's configuration: characters, boards, joystick bands and levels. Read once, on first use,
/// from the JSON text Resources/Config/GameConfig.
/// </summary>
public class ConfigManager
{
    private const string configPath = "Config/GameConfig";

    public static CharactersConfig charactersConfig;
    public static BoardConfig boardConfig;
    public static JoystickConfig joystickConfig;
    public static LevelConfig levelConfig;

    static ConfigManager()
    {
        // Level modes are written by name in the data.
        JsonMapper.RegisterImporter<string, LevelConfig.LevelMode>(
            s => (LevelConfig.LevelMode)Enum.Parse(typeof(LevelConfig.LevelMode), s));

        TextAsset text = Resources.Load(configPath) as TextAsset;
        GameConfig config = JsonMapper.ToObject<GameConfig>(text.text);
        charactersConfig = config.charactersConfig;
        boardConfig = config.boardConfig;
        joystickConfig = config.joystickConfig;
        levelConfig = config.levelConfig;
    }

    /// <summary>
    /// The shape of the data file.
    /// </summary>
    private class GameConfig
    {
        public CharactersConfig charactersConfig;
        public BoardConfig boardConfig;
        public JoystickConfig joystickConfig;
        public LevelConfig levelConfig;
    }

    /// <summary>
    /// One entry per character in every array, by character index (the character's Id).
    /// </summary>
    public class CharactersConfig
    {
        public string[] names;
        /// <summary>Prefab names under Resources/Models/Player/Prefab/.</summary>
        public string[] modelNames;
        public string[] skinNames;
        public int[] prices;
        public bool[] owned;
        public double[] moveSpeeds;
        public double[] rollSpeeds;
        public double[] inAirGravAcc;
        public double[] limitMoveSpeeds;
        public double[] limitRollSpeeds;
        public double[] limitInAirGravAcc;
    }

    /// <summary>
    /// Board names (also their prefab names under Resources/Models/Board/Prefab/) and which ones a new
    /// player owns.
    /// </summary>
    public class BoardConfig
    {
        public string[] names;
        public bool[] owned;
    }

    /// <summary>
    /// Joystick angle bands in degrees from straight ahead; they rise in this order and stay under 180.
    /// </summary>
    public class JoystickConfig
    {
        public float maxSpeedUpAngle;
        public float maxSpeedUpWhileTurningAngle;
        public float maxTurningAngle;
    }

    public class LevelConfig
    {
        /// <summary>
        /// Levels in order; ids run 1, 2, 3 ... with no gap, since the profile indexes its flags by
        /// id minus one.
        /// </summary>
        public List<LevelInfo> levelConfigs;

        /// <summary>
        /// The level with that id, or null.
        /// </summary>
        public LevelInfo GetLevelInfo(int levelId)
        {
            for (int i = 0; i < levelConfigs.Count; i++)
            {
                if (levelConfigs[i].level_id == levelId)
                {
                    return levelConfigs[i];
                }
            }
            Debug.LogError("No level with id " + levelId);
            return null;
        }

        public enum LevelMode
        {
            Rank
        }

        public class LevelInfo
        {
            public int level_id;
            /// <summary>The map: the race scene is "GameScene_" + map, the preview sprite "preview-" + map.</summary>
            public string map;
            public LevelMode level_mode;
            /// <summary>The AI racers of a rank level, one per AI.</summary>
            public List<AiInfo> ais;
        }

        /// <summary>
        /// char_id and board_id are one-based indexes into the player's characters and boards.
        /// </summary>
        public class AiInfo
        {
            public int char_id;
            public int board_id;
            public double speed;
        }
    }
}
