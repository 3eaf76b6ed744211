using UnityEngine;

/// <summary>
/// Glide sub-state flying straight on; the stick turns the glider left or right. While gliding the
/// main state is None, in which InputController records the stick's band in CurrOnGroundInputting,
/// so the glide states read that band.
/// </summary>
public class GlideIdle : State<GlideState>
{
	// Fastest sink while gliding, in metres per second.
	private const float sinkSpeed = 2f;
	// Change of the horizontal speed toward the rider's top speed, in metres per second per second.
	private const float speedChange = 2f;
	// Below this height the glider skims the ground instead of sinking further.
	private const float skimHeight = 0.5f;

	public override void Enter(GlideState glideState)
	{
		glideState.charContainer.charAnimCtrl.GlideIdle();
	}

	public override void Execute(GlideState glideState)
	{
		switch (glideState.charContainer.inputCtrl.CurrOnGroundInputting)
		{
			case InputController.OnGroundInputting.Left:
				glideState.StateMachine.ChangeState(glideState.glideLeftState);
				return;
			case InputController.OnGroundInputting.Right:
				glideState.StateMachine.ChangeState(glideState.glideRightState);
				return;
		}
		Glide(glideState, 0);
	}

	/// <summary>
	/// One glide step: turns the rider about the world up at its top turn rate (turn -1 left, 1
	/// right, 0 straight), keeps it level, and carries it along its facing at a slow sink.
	/// </summary>
	internal static void Glide(GlideState glideState, float turn)
	{
		MCharacterController charCtrl = glideState.charContainer.charCtrl;
		Transform trans = charCtrl.transform;
		Rigidbody body = charCtrl.GetComponent<Rigidbody>();

		if (turn != 0)
		{
			trans.RotateAround(trans.position, Vector3.up, turn * charCtrl.maxAngularSpeed * Time.deltaTime);
		}
		charCtrl.KeepHorizInAir(1);

		Vector3 velocity = body.velocity;
		Vector3 flatVelocity = new Vector3(velocity.x, 0, velocity.z);
		Vector3 facing = trans.forward;
		facing.y = 0;
		if (facing.sqrMagnitude < 0.0001f)
		{
			facing = flatVelocity;
		}
		facing.Normalize();

		float speed = Mathf.MoveTowards(flatVelocity.magnitude, charCtrl.maxForwardSpeed, speedChange * Time.deltaTime);
		float vy = velocity.y < -sinkSpeed ? -sinkSpeed : velocity.y;
		if (vy < 0 && charCtrl.heightFromGround < skimHeight)
		{
			vy = 0;
		}
		body.velocity = facing * speed + Vector3.up * vy;
	}
}
