/*
 * Boils water on each Execute call; once boiling is over it sends a message from the owner and
 * switches the owner to the rest state.
 */
using MStateMachine;


public class BoilWater_State : State<Women> {
	
	public override void Execute(Women women) {

		women.BoilWater();
		if(women.IsBoilWaterOver()) {
			UnityEngine.Debug.Log ("women send message to man------ boilWater over");
			BaseWorld.messageDispatcher.DispatchMessage(0, women.getId(), 0, MStateMachine.MessageType.MSG_GOHOMEOK, null);
			women.getStateMachine().ChangeState(Women.Rest_State);
		}
	}

	public override void Enter(Women women) {
		UnityEngine.Debug.Log("women start boilWater");
	}

	public override void Exit(Women women) {
		// Reset runs on every exit, so a later entry starts boiling again rather than resuming.
		women.resetBoilWater();
		UnityEngine.Debug.Log ("women end boilWater");
	}
}
