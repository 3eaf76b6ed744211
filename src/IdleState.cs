using UnityEngine;

/// <summary>
/// Ground sub-state the ground machine starts in: the rider keeps its heading and target speed with
/// no stick input. Any input moves on to the matching ground state.
/// </summary>
public class IdleState : State<OnGroundState>
{
	private InputController inputCtrl;
	private MCharacterController charCtrl;
	private CharacterAnimController charAnimCtrl;

	public override void Enter(OnGroundState onGroundState)
	{
		inputCtrl = onGroundState.charContainer.inputCtrl;
		charCtrl = onGroundState.charContainer.charCtrl;
		charAnimCtrl = onGroundState.charContainer.charAnimCtrl;
		onGroundState.charContainer.CurrChildState = CharacterContainer.ChildState.Idle;
		charAnimCtrl.Idle();
	}

	public override void Execute(OnGroundState onGroundState)
	{
		switch (inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.Left:
				onGroundState.StateMachine.ChangeState(onGroundState.turningLeftState);
				return;
			case InputController.OnGroundInputting.Right:
				onGroundState.StateMachine.ChangeState(onGroundState.turningRightState);
				return;
			case InputController.OnGroundInputting.SlowDown:
				onGroundState.StateMachine.ChangeState(onGroundState.slowDownState);
				return;
			case InputController.OnGroundInputting.Moveforward:
				onGroundState.StateMachine.ChangeState(onGroundState.moveforwardState);
				return;
		}
		charCtrl.Idle();
	}
}
