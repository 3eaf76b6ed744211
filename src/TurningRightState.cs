using UnityEngine;

/// <summary>
/// Ground sub-state for turning right while the stick points right; other input moves on to the
/// matching ground state (no input rides straight on).
/// </summary>
public class TurningRightState : GroundSubState
{
	public TurningRightState() : base(CharacterContainer.ChildState.TurnRight) { }

	public override void Execute(OnGroundState onGroundState)
	{
		if (Leave(onGroundState))
		{
			return;
		}
		charCtrl.TurningRight();
		charAnimCtrl.TurningRight();
	}
}
