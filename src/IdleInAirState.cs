/*
 * Holds the character in the air and levels it once, then hands control to the stunt skill state
 * when rolling changes or is allowed again.
 */
using UnityEngine;

public class IdleInAirState : State<InAirState> {
    
    bool                    isHoriz;
    SkillController.RollingState
                            prevState;
    MCharacterController    charCtrl;
    SkillController         skillCtrl;

    public override void Execute(InAirState inAirState) {

        if (!isHoriz && charCtrl.KeepHorizInAir(1)) {
            isHoriz = true;
        }

        // Switches when rolling is DeRolling, differs from the state captured on Enter, or CanRoll
        // was set again after Enter cleared it.
        if (skillCtrl.GetRollingState() == SkillController.RollingState.DeRolling ||
            prevState != skillCtrl.GetRollingState() ||
            skillCtrl.CanRoll) {
                inAirState.StateMachine.ChangeState(inAirState.stuntSkillingState);
        }

    }

    public override void Enter(InAirState inAirState) {
        charCtrl = inAirState.charContainer.charCtrl;
        skillCtrl = inAirState.charContainer.skillCtrl;
        // Cleared so only a later change to CanRoll triggers the switch.
        skillCtrl.CanRoll = false;
        isHoriz = false;

        prevState = skillCtrl.GetRollingState();
    }

    public override void Exit(InAirState inAirState) {

    }
}
