using UnityEngine;

/// <summary>
/// Ground sub-state for braking while the stick is pulled back. The braking side is taken on entry
/// from the stick: back-left (positive angle) brakes on the left, back-right on the right.
/// </summary>
public class SlowDownState : GroundSubState
{
	private bool brakeOnLeft;

	public SlowDownState() : base(CharacterContainer.ChildState.SlowDown) { }

	public override void Enter(OnGroundState onGroundState)
	{
		base.Enter(onGroundState);
		brakeOnLeft = inputCtrl.joystickAngle >= 0;
	}

	public override void Execute(OnGroundState onGroundState)
	{
		if (Leave(onGroundState))
		{
			return;
		}
		charCtrl.SlowDown();
		if (brakeOnLeft)
		{
			charAnimCtrl.LeftSlowDown();
		}
		else
		{
			charAnimCtrl.RightSlowDown();
		}
	}
}
