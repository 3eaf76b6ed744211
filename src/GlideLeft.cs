using UnityEngine;

/// <summary>
/// Glide sub-state turning left while the stick points left (see GlideIdle).
/// </summary>
public class GlideLeft : State<GlideState>
{
	public override void Execute(GlideState glideState)
	{
		switch (glideState.charContainer.inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.Left:
				GlideIdle.Glide(glideState, -1);
				return;
			case InputController.OnGroundInputting.Right:
				glideState.StateMachine.ChangeState(glideState.glideRightState);
				return;
			default:
				glideState.StateMachine.ChangeState(glideState.glideIdleState);
				return;
		}
	}
}
