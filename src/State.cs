/*
 * A generic state base with no-op hooks, plus an in-air stunt state. Enter must run first, because
 * it caches the controllers Execute uses, primes both skills and records the rolling state.
 */
using UnityEngine;

public class State<T>  {

    public virtual void Execute(T t) { }
    public virtual void Enter(T t){}
    public virtual void Exit(T t){}
    public virtual bool OnMessage(T t,MStateMachine.Message message) { return false; }
    public virtual string ToString(T t) { return string.Empty; }
}

public class StuntSkillInAirState : State<InAirState> {

	/// <summary>
	/// Stays false until the rolling state is DeRolling, differs from its value at Enter, or
	/// CanRoll turns true after Enter cleared it.
	/// </summary>
	bool canDoSkill;
	SkillController.RollingState prevState;
	
    MCharacterController charCtrl;
    SkillController skillCtrl;

    public override void Execute(InAirState inAirState)
    {		
		if(canDoSkill)
		{			
			charCtrl.KeepHorizInAir(1);
			
			skillCtrl.OnStuntSkill();
			skillCtrl.OnRollingSkill();
		}else
		{
			if(skillCtrl.GetRollingState() == SkillController.RollingState.DeRolling  ||
			   	prevState != skillCtrl.GetRollingState() || skillCtrl.CanRoll /*when in air ,for a awkward skill*/)
			{
			   	canDoSkill = true;
			}
		}
						
        // Runs every frame whether or not the skills have fired.
        charCtrl.KeepHorizInAir(1);
    }

    public override void Enter(InAirState inAirState)
    {
        charCtrl = inAirState.charContainer.charCtrl;
        skillCtrl = inAirState.charContainer.skillCtrl;

        inAirState.charContainer.CurrChildState = CharacterContainer.ChildState.StuntSkill;
        canDoSkill = false;
		skillCtrl.CanRoll = false;
		
		// Baseline for the change check in Execute.
		prevState = skillCtrl.GetRollingState();
        inAirState.charContainer.charAnimCtrl.IdleInAir();
		
		skillCtrl.PreOnStuntSkill();
		skillCtrl.PreOnRollingSkill();
    }

    public override void Exit(InAirState inAirState)
    {
    }
}
