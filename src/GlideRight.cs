using UnityEngine;

/// <summary>
/// Glide sub-state turning right while the stick points right (see GlideIdle).
/// </summary>
public class GlideRight : State<GlideState>
{
	public override void Execute(GlideState glideState)
	{
		switch (glideState.charContainer.inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.Right:
				GlideIdle.Glide(glideState, 1);
				return;
			case InputController.OnGroundInputting.Left:
				glideState.StateMachine.ChangeState(glideState.glideLeftState);
				return;
			default:
				glideState.StateMachine.ChangeState(glideState.glideIdleState);
				return;
		}
	}
}
