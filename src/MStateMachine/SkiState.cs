/*
 * Implements the skiing state of a character machine, which drives its own nested machine of
 * ground and air sub-states. Enter resets the character rotation and starts the ground sub-state.
 * Execute ticks the nested machine on each update, and Exit clears it.
 */
namespace MStateMachine
{
    using UnityEngine;

    public class SkiState : State<CharacterMachine>
    {
        // 占位的滑雪状态的子状态枚举值目前只有落地和空中两种，如果后续要加，得自行扩展
        public State<SkiState> onGroundState;
        public State<SkiState> inAirState;
        protected StateMachine<SkiState> stateMachine;

        private CharacterContainer charContainer;
        public string charName;

        public SkiState(string charName)
        {
            stateMachine = new StateMachine<SkiState>();
            stateMachine.Init(this, null, null, null);
            onGroundState = new OnGroundState(charName);
            inAirState = new InAirState(charName);

            this.charName = charName;
            charContainer = MainSceneContainer.Instance.GetCharContainer(charName);
        }

        public StateMachine<SkiState> StateMachine { get { return this.stateMachine; } }

        public override void Execute(CharacterMachine player)
        {
            // The nested sub-state runs before the glide check, so it still gets this update even
            // when the outer machine switches to gliding.
            this.stateMachine.Update();

            // 如果按下按键且能量还剩，执行滑翔状态
            if (charContainer.inputCtrl.GlideUpPressing && charContainer.scoreCtrl.GlideEnergy > 0.01f)
            {
                // Gliding needs the key held and energy above 0.01, so a nearly empty meter keeps
                // the character skiing.
                player.StateMachine.ChangeState(player.glideState);
            }
        }
        public override void Enter(CharacterMachine player)
        {
            charContainer.charCtrl.ResetCharacterRotation(0f);
            this.stateMachine.ChangeState(this.onGroundState);
        }
        public override void Exit(CharacterMachine player)
        {
            this.stateMachine.ChangeState(null);
        }
    }

}
