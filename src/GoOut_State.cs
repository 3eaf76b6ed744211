using UnityEngine;
using MStateMachine;

public class GoOut_State : State<Man> {

    public GoOut_State()
	{

	}

	/// <summary>
	/// Entering this state always tells agent 1 to go out, with no delay and no extra info.
	/// </summary>
	public override void Enter(Man man )
    {
		UnityEngine.Debug.Log("send message to women----GoOut");
        //dispatch the message, no delay 
        BaseWorld.messageDispatcher.DispatchMessage(0,
            man.getId(),               //ID of sender
            1,               //ID of recipient
            MessageType.MSG_GOOUT,  //the message
            null);                 //no additional info need to be sent with the message
    }

	// this is executed when the agent recives a message routed to it
	public override bool OnMessage(Man man, MStateMachine.Message message)
	{
		// Every message is reported as handled, even ones not listed here.
		switch (message.msg)
		{
			// if he has received the message that the woman has gone out, he can go to work 
			case MessageType.MSG_GOOUTOK:
				{
					UnityEngine.Debug.Log("man eat food");
					// Only the go-out reply moves the man on to work.
					man.getStateMachine().ChangeState(Man.Work_State);
					return true;
				}

		}
		return true;
	}
}
