using UnityEngine;

/// <summary>
/// Ground sub-state the ground machine starts in: the rider keeps its heading and target speed with
/// no stick input. Any input moves on to the matching ground state.
/// </summary>
public class IdleState : GroundSubState
{
	public IdleState() : base(CharacterContainer.ChildState.Idle) { }

	public override void Enter(OnGroundState onGroundState)
	{
		base.Enter(onGroundState);
		charAnimCtrl.Idle();
	}

	public override void Execute(OnGroundState onGroundState)
	{
		if (inputCtrl.CurrOnGroundInputting != InputController.OnGroundInputting.None && Leave(onGroundState))
		{
			return;
		}
		charCtrl.Idle();
	}
}
