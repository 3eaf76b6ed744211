/*
 * An in-air sub-state whose Execute asks the character controller to adjust posture once it is
 * close to the ground; Enter and Exit do nothing.
 */
using UnityEngine;

public class DropingInAirState : State <InAirState> {
	public override void Execute (InAirState inAirState) {
		// Runs again on every Execute for as long as the height stays below the threshold.
		if (inAirState.charContainer.charCtrl.HeightFromGround < CommonContainer.Constants.minAjustPostureHeight) {
			inAirState.charContainer.charCtrl.AjustPosture();
		}
	}

	public override void Enter (InAirState inAirState) {
	}

	public override void Exit (InAirState inAirState) {
	}
}
