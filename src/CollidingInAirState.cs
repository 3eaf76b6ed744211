using UnityEngine;

public class CollidingInAirState : State<InAirState>
{
	public override void Execute (InAirState inAirState)
	{
	}

	public override void Enter (InAirState inAirState)
	{
        // Slows first, then stops outright, so the in-air hit ends with no forward motion.
        inAirState.charContainer.charCtrl.SlowDown();
        inAirState.charContainer.charCtrl.JustStop();
	}
	public override void Exit (InAirState inAirState)
	{
	}
}
