using UnityEngine;

/// <summary>
/// Ground sub-state for braking while the stick is pulled back. The braking side is taken on entry
/// from the stick: back-left (positive angle) brakes on the left, back-right on the right.
/// </summary>
public class SlowDownState : State<OnGroundState>
{
	private InputController inputCtrl;
	private MCharacterController charCtrl;
	private CharacterAnimController charAnimCtrl;
	private bool brakeOnLeft;

	public override void Enter(OnGroundState onGroundState)
	{
		inputCtrl = onGroundState.charContainer.inputCtrl;
		charCtrl = onGroundState.charContainer.charCtrl;
		charAnimCtrl = onGroundState.charContainer.charAnimCtrl;
		brakeOnLeft = inputCtrl.joystickAngle >= 0;
		onGroundState.charContainer.CurrChildState = CharacterContainer.ChildState.SlowDown;
	}

	public override void Execute(OnGroundState onGroundState)
	{
		switch (inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.SlowDown:
				charCtrl.SlowDown();
				if (brakeOnLeft)
				{
					charAnimCtrl.LeftSlowDown();
				}
				else
				{
					charAnimCtrl.RightSlowDown();
				}
				return;
			case InputController.OnGroundInputting.Left:
				onGroundState.StateMachine.ChangeState(onGroundState.turningLeftState);
				return;
			case InputController.OnGroundInputting.Right:
				onGroundState.StateMachine.ChangeState(onGroundState.turningRightState);
				return;
			default:
				onGroundState.StateMachine.ChangeState(onGroundState.moveforwardState);
				return;
		}
	}
}
