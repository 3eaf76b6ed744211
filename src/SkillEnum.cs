/*
 * Holds skill names as string constants and a static SkillList of six of them: the front and back
 * grabs and all four rolls, but not the left and right grabs, dance or awesome.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEnum
{
    public const string GRAB_FRONT = "GrabFront";
    public const string GRAB_BACK = "GrabBack";
    public const string GRAB_LEFT = "GrabLeft";
    public const string GRAB_RIGHT = "GrabRight";
    public const string DANCE = "Dance";
    public const string AWESOME = "Awesome";
    public const string ROLL_LEFT = "RollLeft";
    public const string ROLL_RIGHT = "RollRight";
    public const string ROLL_FRONT = "RollFront";
    public const string ROLL_BACK = "RollBack";

    public static List<string> SkillList = new List<string>()
    {
        GRAB_FRONT,
        GRAB_BACK,
        ROLL_LEFT,
        ROLL_RIGHT,
        ROLL_FRONT,
        ROLL_BACK,
    };
}
