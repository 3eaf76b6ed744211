/*
 * Names the animation clips by their string keys in the Animation component, matching the names
 * the character animation controller looks up. The static constructor builds animList, a subset of
 * these names; several constants share one string, so the list holds duplicates.
 */
using System.Collections.Generic;

internal class CharacterAnimEnum
{
    public static List<string> animList;

    public const string PREPARE_JIQUAN = "prepare-jiquan";

    public const string PREPARE_BAISHOU = "prepare-baishou";

    public const string PRE_JUMP = "prejump";

    public const string JUMP = "jump";

    public const string JUMP_LEFT = "jump-left";

    public const string JUMP_RIGHT = "jump-right";

    /// <summary>
    /// IDLE and MOVE_FORWARD resolve to the same clip, as do FALL_OVER and CHAGRIN.
    /// </summary>
    public const string IDLE = "move-forward";

    public const string MOVE_FORWARD = "move-forward";

    public const string TURN_LEFT = "zc-zqx";

    public const string TURN_RIGHT = "zc-yqx";

    public const string SPEED_UP = "speed-up";

    public const string SUPER_SPEED_UP = "super-speed-up";

    public const string SLOW_DOWN_LEFT = "slow-down-left";

    public const string SLOW_DOWN_RIGHT = "slow-down-right";

    public const string FALL_OVER = "stand-up-back";

    public const string BUMP = "dianbo";

    public const string CHEER = "cheer";

    public const string CHAGRIN = "stand-up-back";

    public const string IDLE_AIR = "idle-air";

    public const string ROLLING_VERT = "rolling-vert-air";

    public const string ROLLING_HORIZ = "rolling-horiz-air";

    public const string DANCE = "dance";

    public const string GRAB_FRONT = "grab-front";

    public const string LANDING = "landing";

    public const string PRE_LANDING = "prelanding";

    public const string GRAB_LEFT = "grab-left";

    public const string GRAB_RIGHT = "grab-right";

    public const string SELECT_ZHANGWANG = "xuanren-zhangwang";

    public const string SELECT_TIAOXIN = "xuanren-tiaoxing";

    public const string SELECT_DAIJI = "xuanren-daiji";

    public const string SELECT_DAZHAOHU = "xuanren-dazhaohu";

    public const string SELECT_SHENLANYAO = "xuanren-shenlanyao";

    public const string GLIDE_IDLE = "glide-idle";

    /// <summary>
    /// Fills animList with 11 entries. Because of the shared strings, "move-forward" and
    /// "stand-up-back" each appear twice, so only 9 are distinct. The list is built completely
    /// before it is published through the static field.
    /// </summary>
    static CharacterAnimEnum()
    {
        List<string> _animList = new List<string>();
        _animList.Add(MOVE_FORWARD);
        _animList.Add(IDLE);
        _animList.Add(TURN_LEFT);
        _animList.Add(TURN_RIGHT);
        _animList.Add(SPEED_UP);
        _animList.Add(SLOW_DOWN_LEFT);
        _animList.Add(SLOW_DOWN_RIGHT);
        _animList.Add(FALL_OVER);
        _animList.Add(CHEER);
        _animList.Add(CHAGRIN);
        _animList.Add(SELECT_ZHANGWANG);
        animList = _animList;
    }
}
