using UnityEngine;

public class CollidingInAirState : State<InAirState>
{
	public override void Execute (InAirState inAirState)
	{
	}

	public override void Enter (InAirState inAirState)
	{
        // Sets a zero target speed; JustStop does nothing.
        inAirState.charContainer.charCtrl.SlowDown();
        inAirState.charContainer.charCtrl.JustStop();
	}
	public override void Exit (InAirState inAirState)
	{
	}
}
