/*
 * On Awake, brings saved player data in line with the character and board configs. Each config
 * name missing from the save is built from the config arrays at the same index and inserted at
 * that index. Every id is then renumbered to its list position. The game data is saved and this
 * object destroys itself. The top-up runs only when the saved list is shorter than the config's
 * name array.
 */
using UnityEngine;

public class ConfigChecker : MonoBehaviour
{
    void Awake()
    {
        CheckCharacters();
        CheckBoards();

        // Persists any inserted entries. It runs even when neither check changed anything.
        GameData.Instance.Save();
        // Removes the checker once its single pass is done.
        Destroy(gameObject);
    }

    void CheckCharacters()
    {
        // When the save already holds as many entries as the config has names, no names are
        // compared at all. Example: 3 saved characters against 5 configured ones enters the loop.
        if (GameData.Instance.playerData.characters.Count < ConfigManager.charactersConfig.names.Length)
        {
            for (int i=0;i<ConfigManager.charactersConfig.names.Length;++i)
            {
                if (!FoundCharDataByName(ConfigManager.charactersConfig.names[i]))
                {
                    // Every per-index config array read here must be at least as long as names, or
                    // indexing at i fails.
                    Character.Attributes attributes = new Character.Attributes();
                    attributes.maxForwardSpeed = ConfigManager.charactersConfig.moveSpeeds[i];
                    attributes.skillingSpeed = ConfigManager.charactersConfig.rollSpeeds[i];
                    attributes.inAirGravAcc = ConfigManager.charactersConfig.inAirGravAcc[i];

                    Character.Attributes limitAttributes = new Character.Attributes();
                    limitAttributes.maxForwardSpeed = ConfigManager.charactersConfig.limitMoveSpeeds[i];
                    limitAttributes.skillingSpeed = ConfigManager.charactersConfig.limitRollSpeeds[i];
                    limitAttributes.inAirGravAcc = ConfigManager.charactersConfig.limitInAirGravAcc[i];

                    Character character = new Character(i, ConfigManager.charactersConfig.names[i], attributes, limitAttributes, ConfigManager.charactersConfig.owned[i]);
                    // Example: saved [A, C] against config [A, B, C]. At i = 1, B is missing and
                    // goes in at index 1, giving [A, B, C].
                    GameData.Instance.playerData.characters.Insert(i, character);
                }
            }
            // After inserts, entries that were behind an insertion have shifted, so ids are
            // reassigned to match list positions.
            ResetCharDataIds();
        }

    }

    /// <summary>
    /// Linear scan by exact name, so the full check is quadratic in the list sizes.
    /// </summary>
    bool FoundCharDataByName(string name)
    {
        for (int i = 0; i < GameData.Instance.playerData.characters.Count; ++i)
        {
            if (GameData.Instance.playerData.characters[i].Name == name)
            {
                return true;
            }
        }
        return false;
    }

    void ResetCharDataIds()
    {
        for (int i = 0; i < GameData.Instance.playerData.characters.Count; ++i)
        {
            GameData.Instance.playerData.characters[i].Id = i;
        }
    }

    #region  Boards

    void CheckBoards()
    {
        if (GameData.Instance.playerData.boards.Count < ConfigManager.boardConfig.names.Length)
        {
            for (int i = 0; i < ConfigManager.boardConfig.names.Length; ++i)
            {
                if (!FoundBoardDataByName(ConfigManager.boardConfig.names[i]))
                {
                    // Boards carry only an id, a name and an owned flag from the config.
                    Board board = new Board(i, ConfigManager.boardConfig.names[i], ConfigManager.boardConfig.owned[i]);
                    GameData.Instance.playerData.boards.Insert(i, board);
                }
            }
            // Realigns board ids with their positions after inserts, as for characters.
            ResetBoardDataIds();
        }
    }

    bool FoundBoardDataByName(string name)
    {
        for (int i = 0; i < GameData.Instance.playerData.boards.Count; ++i)
        {
            if (GameData.Instance.playerData.boards[i].Name == name)
            {
                return true;
            }
        }
        return false;
    }

    void ResetBoardDataIds()
    {
        for (int i = 0; i < GameData.Instance.playerData.boards.Count; ++i)
        {
            GameData.Instance.playerData.boards[i].Id = i;
        }
    }

    #endregion

}
