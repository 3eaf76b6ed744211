using UnityEngine;

/// <summary>
/// Ground sub-state after landing upside down: the rider brakes while the stand-up clip plays, and
/// only once it has played through does the input pick the next ground state.
/// </summary>
public class FallOverState : GroundSubState
{
	public FallOverState() : base(CharacterContainer.ChildState.FallOver) { }

	public override void Enter(OnGroundState onGroundState)
	{
		base.Enter(onGroundState);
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
		if (charAnimCtrl.FallOver())
		{
			onGroundState.StateMachine.ChangeState(Next(onGroundState));
		}
	}
}
