using UnityEngine;

/// <summary>
/// Character finish state: the cheer starts once on entry, Finish runs every tick.
/// </summary>
public class FinishState : State<CharacterMachine> {
	public override void Execute (CharacterMachine t)
	{	
		t.charContainer.charCtrl.Finish();
	}
	public override void Enter (CharacterMachine t)
	{
		t.charContainer.charAnimCtrl.CharFinished(true);
		
	}
	public override void Exit (CharacterMachine t){
		base.Exit (t);
	}
}
