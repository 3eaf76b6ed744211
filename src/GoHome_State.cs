using UnityEngine;
using MStateMachine;

public class GoHome_State : State<Man> {

    public GoHome_State()
	{

	}

	/// <summary>
	/// Entering this state always tells agent 1 to go home, with no delay and no extra info.
	/// </summary>
	public override void Enter(Man man )
    {
		UnityEngine.Debug.Log("send message to women----GoHome");
        //dispatch the message, no delay 
        BaseWorld.messageDispatcher.DispatchMessage(0,
            man.getId(),               //ID of sender
            1,               //ID of recipient
            MessageType.MSG_GOHOME,  //the message
            null);                 //no additional info need to be sent with the message
    }

	// this is executed when the agent recives a message routed to it
	public override bool OnMessage(Man man, MStateMachine.Message message)
	{
		// Every message is reported as handled, even ones not listed here.
		switch (message.msg)
		{
			// if he has received the message that the woman has gone home, he can bath and sleep 
			case MessageType.MSG_GOHOMEOK:
				{
					UnityEngine.Debug.Log("man bath");
					// Only the go-home reply moves the man on to sleep.
					man.getStateMachine().ChangeState(Man.Sleep_State);
					return true;
				}

		}
		return true;
	}
}
