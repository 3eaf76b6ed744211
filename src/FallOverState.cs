using UnityEngine;

/// <summary>
/// Ground sub-state after landing upside down: the rider brakes while the stand-up clip plays, and
/// only once it has played through does the input pick the next ground state.
/// </summary>
public class FallOverState : State<OnGroundState>
{
	private InputController inputCtrl;
	private MCharacterController charCtrl;
	private CharacterAnimController charAnimCtrl;

	public override void Enter(OnGroundState onGroundState)
	{
		inputCtrl = onGroundState.charContainer.inputCtrl;
		charCtrl = onGroundState.charContainer.charCtrl;
		charAnimCtrl = onGroundState.charContainer.charAnimCtrl;
		onGroundState.charContainer.CurrChildState = CharacterContainer.ChildState.FallOver;
		// The stand-up clip holds its last frame, so it is wound back for this fall.
		AnimationState standUp = charAnimCtrl.GetComponent<Animation>()[CharacterAnimEnum.FALL_OVER];
		if (standUp != null)
		{
			standUp.time = 0;
		}
	}

	public override void Execute(OnGroundState onGroundState)
	{
		charCtrl.SlowDown();
		if (!charAnimCtrl.FallOver())
		{
			return;
		}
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
			default:
				onGroundState.StateMachine.ChangeState(onGroundState.moveforwardState);
				return;
		}
	}
}
