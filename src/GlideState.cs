/*
 * A player state for gliding. Enter caches the controllers, swaps the board for the glider and
 * starts a nested sub-state machine at idle. Each Execute ticks that machine, adds glide score and
 * drains energy while glide-up is held. Then it returns to skiing when energy is gone or glide-up
 * is released near the ground. Exit restores the board and camera.
 */
using UnityEngine;

public class GlideState : State<CharacterMachine> {

	protected MStateMachine.StateMachine<GlideState> stateMachine;

	public GlideState(string charName) {
		stateMachine = new MStateMachine.StateMachine<GlideState> ();
		stateMachine.Init (this);
		this.charName = charName;
		charContainer = MainSceneContainer.Instance.GetCharContainer (charName);
	}

	public MStateMachine.StateMachine<GlideState> StateMachine {
		get {
			return stateMachine;
		}
	}

	public State<GlideState> glideIdleState = new GlideIdle();
	public State<GlideState> glideLeftState = new GlideLeft ();
	public State<GlideState> glideRightState = new GlideRight ();

	public CharacterContainer charContainer;
	public string charName;

	MCharacterController charCtrl;
	InputController inputCtrl;
	ScoreManager scoreCtrl;


	public override void Execute (CharacterMachine player)
	{
		stateMachine.Update ();

		scoreCtrl.KeepAddingGlideScore ();
		if (inputCtrl.GlideUpPressing) {
			scoreCtrl.UsingGlideEnergy ();
		}

		// Once the character is finished, this check is skipped, so gliding goes on regardless of
		// energy or height.
		if (!charContainer.IsFinished) {
			if (!scoreCtrl.HasGlideEnergy () ||
				(!inputCtrl.GlideUpPressing && charCtrl.heightFromGround < 1.0f)
			) {
				player.StateMachine.ChangeState(player.skiState);			
			}
		}
	}

	public override void Enter (CharacterMachine player)
	{
		// These are cached here, not in the constructor, so Execute and CancelGlide rely on Enter
		// having run first.
		charCtrl = charContainer.charCtrl;
		inputCtrl = charContainer.inputCtrl;
		scoreCtrl = charContainer.scoreCtrl;

		charContainer.glideCtrl.ShowGlider ();
		charContainer.glideCtrl.HideBoard ();
		charContainer.CurrMainState = CharacterContainer.MainState.None;

		this.stateMachine.ChangeState (glideIdleState);

		MainSceneContainer.Instance.cameraCtrl.IsGliding = true;
		charContainer.glideCtrl.IsGliding = true;
	}

	public override void Exit (CharacterMachine player)
	{
		CancelGlide ();
		MainSceneContainer.Instance.cameraCtrl.IsGliding = false;
		charContainer.glideCtrl.IsGliding = false;

	}

	void CancelGlide() {
		Debug.LogWarning (charContainer);
		charContainer.glideCtrl.ShowBoard ();
		charContainer.glideCtrl.HideGlider ();

		charContainer.charAnimCtrl.GlideLanding ();
		scoreCtrl.ResetTempGlideScore ();
	}
}
