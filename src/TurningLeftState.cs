using UnityEngine;

/// <summary>
/// Ground sub-state for turning left while the stick points left; other input moves on to the
/// matching ground state (no input rides straight on).
/// </summary>
public class TurningLeftState : GroundSubState
{
	public TurningLeftState() : base(CharacterContainer.ChildState.TurnLeft) { }

	public override void Execute(OnGroundState onGroundState)
	{
		if (Leave(onGroundState))
		{
			return;
		}
		charCtrl.TurningLeft();
		charAnimCtrl.TurningLeft();
	}
}
