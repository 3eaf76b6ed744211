using UnityEngine;
using MStateMachine;

public class CharacterMachine : BaseGameEntity {
	
	public State<CharacterMachine> skiState;
	public State<CharacterMachine> glideState;
	public State<CharacterMachine> finishState;
	protected StateMachine<CharacterMachine> stateMachine;
	public CharacterContainer charContainer;
	public string charName;
	
	// id表示玩家还是ai
	public CharacterMachine(int id, string charName): base(id) {
		stateMachine = new StateMachine<CharacterMachine> ();
		stateMachine.Init(this);
		Debug.LogWarning(charName);
		skiState = new SkiState(charName);
		glideState = new GlideState(charName);
		finishState = new FinishState();

		this.charName = charName;
		charContainer = MainSceneContainer.Instance.GetCharContainer(charName);

		// The machine is subscribed to GameStart from the moment it is built until its container is
		// destroyed, and it switches into the ski state on every game start.
		GameEventManager.GameStart += GameStart;
	}

	public void GameStart() {
		stateMachine.ChangeState(skiState);
	}

	public override void Init () {
		
	}

	public StateMachine<CharacterMachine> StateMachine {
		get { return stateMachine; }
	}

	public override void Update () {
		stateMachine.Update ();
	}
}
