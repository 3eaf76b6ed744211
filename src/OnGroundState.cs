/*
 * Runs a nested state machine of ground sub-states while the outer SkiState machine is in this
 * state. Entering picks the landing sub-state when the outer machine's previous state was its
 * in-air state; otherwise it resets the character's rotation and starts the move-forward
 * sub-state. Each Execute ticks the sub-machine, switches the outer machine to in-air once the
 * character is no longer grounded, and mirrors the speed-up input onto the character controller.
 * Exit clears the sub-state and turns speed-up off.
 */
using UnityEngine;
using MStateMachine;

public class OnGroundState : State<SkiState>
{
	protected StateMachine<OnGroundState> stateMachine;	

	protected Collision collisionInfo;

	public State<OnGroundState> idleState = new IdleState();
	public State<OnGroundState> moveforwardState = new MoveForwardState();
	public State<OnGroundState> turningLeftState = new TurningLeftState();
	public State<OnGroundState> turningRightState = new TurningRightState();
	public State<OnGroundState> slowDownState = new SlowDownState();
	public State<OnGroundState> landingState = new LandingState();
	public State<OnGroundState> fallOverState = new FallOverState();

	public string charName;
	public CharacterContainer charContainer;

	public OnGroundState(string charName) {		
		stateMachine = new StateMachine<OnGroundState> ();
		stateMachine.Init (this, idleState, null, null);

		this.charName = charName;
		charContainer = MainSceneContainer.Instance.GetCharContainer (charName);
	}

	public StateMachine<OnGroundState> StateMachine {		
		get {
			return stateMachine;
		}
	}

	public Collision CollisionInfo {
		get {
			return collisionInfo;
		}
	}
	
	#region Default State methods
	public override void Execute (SkiState player)
	{
		stateMachine.Update ();
		// While the landing sub-state is current, an ungrounded reading does not send the
		// character back to the air state.
		if(!(this.stateMachine.CurState is LandingState) && !charContainer.charCtrl.IsGrounded())
		{
			player.StateMachine.ChangeState( player.inAirState);	
			// Returning here skips the speed-up update, so input is not applied after the switch
			// to the air state.
			return;
		}

		if (charContainer.inputCtrl.SpeedUpPressing) {
			charContainer.charCtrl.ShouldSpeedUp = true;
		} else {
			charContainer.charCtrl.ShouldSpeedUp = false;
		}
	}
	
	public override void Enter (SkiState player)
	{
		charContainer.CurrMainState = CharacterContainer.MainState.OnGround;
		if (player.StateMachine.PreState == player.inAirState) {
			stateMachine.ChangeState (landingState);
		} else {
			charContainer.charCtrl.ResetCharacterRotation(0);
			stateMachine.ChangeState (moveforwardState);	
		}
	}
	
	public override void Exit (SkiState player)
	{
		stateMachine.ChangeState (null);		
		charContainer.charCtrl.ShouldSpeedUp=false;	
	}
	
	#endregion

	private bool CanClimb ()
	{	
		Vector3 normal = collisionInfo.contacts [0].normal;
		if (Vector3.Angle (normal, -charContainer.charCtrl.transform.forward) > 90) {
			normal = -normal;
		}

		if (Vector3.Angle (normal, charContainer.charCtrl.transform.up) > CommonContainer.Constants.maxClimbGradient) {
			Debug.Log ("Can not climb!");
			return false;			
		}
		
		Debug.Log ("Can climb!");
		return true;
	}
}
