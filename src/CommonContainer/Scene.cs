/*
 * Static fields that carry the chosen character, board and level between scenes.
 */
using UnityEngine;

namespace CommonContainer
{
    public class Scene
    {
        public static Character SelectedCharacter;
        public static Board SelectedBoard;
        public static ConfigManager.LevelConfig.LevelInfo SelectedLevel;
    }
}
