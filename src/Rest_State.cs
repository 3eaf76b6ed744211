using UnityEngine;

/// <summary>
/// The Women rests here until a message from the Man (handled by Global_State) gives her work.
/// </summary>
public class Rest_State : State<Women>
{
    public override void Enter(Women women)
    {
        Debug.Log("women start rest");
    }

    public override void Exit(Women women)
    {
        Debug.Log("women end rest");
    }
}
