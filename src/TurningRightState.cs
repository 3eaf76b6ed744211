using UnityEngine;

/// <summary>
/// Ground sub-state for turning right while the stick points right; other input moves on to the
/// matching ground state (no input rides straight on).
/// </summary>
public class TurningRightState : State<OnGroundState>
{
	private InputController inputCtrl;
	private MCharacterController charCtrl;
	private CharacterAnimController charAnimCtrl;

	public override void Enter(OnGroundState onGroundState)
	{
		inputCtrl = onGroundState.charContainer.inputCtrl;
		charCtrl = onGroundState.charContainer.charCtrl;
		charAnimCtrl = onGroundState.charContainer.charAnimCtrl;
		onGroundState.charContainer.CurrChildState = CharacterContainer.ChildState.TurnRight;
	}

	public override void Execute(OnGroundState onGroundState)
	{
		switch (inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.Right:
				charCtrl.TurningRight();
				charAnimCtrl.TurningRight();
				return;
			case InputController.OnGroundInputting.Left:
				onGroundState.StateMachine.ChangeState(onGroundState.turningLeftState);
				return;
			case InputController.OnGroundInputting.SlowDown:
				onGroundState.StateMachine.ChangeState(onGroundState.slowDownState);
				return;
			default:
				onGroundState.StateMachine.ChangeState(onGroundState.moveforwardState);
				return;
		}
	}
}
