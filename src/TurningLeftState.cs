using UnityEngine;

/// <summary>
/// Ground sub-state for turning left while the stick points left; other input moves on to the
/// matching ground state (no input rides straight on).
/// </summary>
public class TurningLeftState : State<OnGroundState>
{
	private InputController inputCtrl;
	private MCharacterController charCtrl;
	private CharacterAnimController charAnimCtrl;

	public override void Enter(OnGroundState onGroundState)
	{
		inputCtrl = onGroundState.charContainer.inputCtrl;
		charCtrl = onGroundState.charContainer.charCtrl;
		charAnimCtrl = onGroundState.charContainer.charAnimCtrl;
		onGroundState.charContainer.CurrChildState = CharacterContainer.ChildState.TurnLeft;
	}

	public override void Execute(OnGroundState onGroundState)
	{
		switch (inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.Left:
				charCtrl.TurningLeft();
				charAnimCtrl.TurningLeft();
				return;
			case InputController.OnGroundInputting.Right:
				onGroundState.StateMachine.ChangeState(onGroundState.turningRightState);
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
