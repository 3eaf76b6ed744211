/*
 * State for the Women agent. Each Execute advances cooking. Once cooking is over, it dispatches
 * MSG_GOOUTOK to id 0 with zero delay and changes to the rest state. Exit resets the cooking
 * progress.
 */
using UnityEngine;

public class Cook_State : State<Women>
{
    public override void Execute(Women women)
    {
        women.Cook();
        if (women.IsCookOver())
        {
            Debug.Log("women send message to man------ cook over");
            //女人做好饭后，发送通知告诉男人准备吃饭
            BaseWorld.messageDispatcher.DispatchMessage(0d, women.getId(), 0, MStateMachine.MessageType.MSG_GOOUTOK, null);
            women.getStateMachine().ChangeState(Women.Rest_State);
        }
    }


    public override void Enter(Women women)
    {
        Debug.Log("women start cook");
    }

    public override void Exit(Women women)
    {
        women.resetCook();
        Debug.Log("women end cook");
    }
}
