using UnityEngine;

/// <summary>
/// Ground sub-state for riding straight on. It also holds while the stick is released: letting go
/// keeps the rider going at its speed. Speeds up while the speed-up input is held, and shows the
/// super speed-up while that runs.
/// </summary>
public class MoveForwardState : GroundSubState
{
	public MoveForwardState() : base(CharacterContainer.ChildState.MoveForward) { }

	public override void Execute(OnGroundState onGroundState)
	{
		if (Leave(onGroundState))
		{
			return;
		}

		// The child state is only set when it changes, since each set replays the riding sound.
		if (charCtrl.ShouldSpeedUp)
		{
			charCtrl.SpeedUp();
			if (charContainer.CurrChildState != CharacterContainer.ChildState.SpeedUp)
			{
				charContainer.CurrChildState = CharacterContainer.ChildState.SpeedUp;
			}
		}
		else
		{
			charCtrl.MoveForward();
			if (charContainer.CurrChildState != CharacterContainer.ChildState.MoveForward)
			{
				charContainer.CurrChildState = CharacterContainer.ChildState.MoveForward;
			}
		}

		if (charCtrl.shouldSuperSpeedUp)
		{
			charAnimCtrl.SuperSpeedUp();
		}
		else if (charCtrl.ShouldSpeedUp)
		{
			charAnimCtrl.SpeedUp();
		}
		else
		{
			charAnimCtrl.MoveForward();
		}
	}
}
