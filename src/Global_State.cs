using UnityEngine;
using MStateMachine;

/// <summary>
/// The Women's global state: whatever she is doing, the Man's MSG_GOHOME sets her boiling water and
/// his MSG_GOOUT sets her cooking.
/// </summary>
public class Global_State : State<Women>
{
    public override bool OnMessage(Women women, Message message)
    {
        switch (message.msg)
        {
            case MessageType.MSG_GOHOME:
                Debug.Log("women receive message----man goes home");
                women.getStateMachine().ChangeState(Women.BoilWater_State);
                return true;
            case MessageType.MSG_GOOUT:
                Debug.Log("women receive message----man goes out");
                women.getStateMachine().ChangeState(Women.Cook_State);
                return true;
        }
        return false;
    }
}
