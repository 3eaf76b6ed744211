using UnityEngine;

/// <summary>
/// What the ground sub-states share: Enter takes the rider's controllers and sets the child state,
/// and Next names the ground state that the stick's input leads to (a released stick rides straight
/// on, as LandingState does).
/// </summary>
public abstract class GroundSubState : State<OnGroundState>
{
	protected InputController inputCtrl;
	protected MCharacterController charCtrl;
	protected CharacterAnimController charAnimCtrl;
	protected CharacterContainer charContainer;
	private readonly CharacterContainer.ChildState childState;

	protected GroundSubState(CharacterContainer.ChildState childState)
	{
		this.childState = childState;
	}

	public override void Enter(OnGroundState onGroundState)
	{
		charContainer = onGroundState.charContainer;
		inputCtrl = charContainer.inputCtrl;
		charCtrl = charContainer.charCtrl;
		charAnimCtrl = charContainer.charAnimCtrl;
		charContainer.CurrChildState = childState;
	}

	protected State<OnGroundState> Next(OnGroundState onGroundState)
	{
		switch (inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.Left:
				return onGroundState.turningLeftState;
			case InputController.OnGroundInputting.Right:
				return onGroundState.turningRightState;
			case InputController.OnGroundInputting.SlowDown:
				return onGroundState.slowDownState;
			default:
				return onGroundState.moveforwardState;
		}
	}

	/// <summary>
	/// Changes to the state the input leads to and says so; false while the input keeps this one.
	/// </summary>
	protected bool Leave(OnGroundState onGroundState)
	{
		State<OnGroundState> next = Next(onGroundState);
		if (next == this)
		{
			return false;
		}
		onGroundState.StateMachine.ChangeState(next);
		return true;
	}
}
