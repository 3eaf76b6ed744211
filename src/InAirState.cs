/*
 * Runs the ski character's in-air phase as one state of a larger state machine, with its own
 * nested machine for the airborne sub-states. On entry it binds the named character, marks it as
 * in air, enables the skill buttons for a human player and starts the stunt sub-state. Each tick
 * it may fire the pre-landing animation, advances the nested machine, and switches the owner to
 * its ground state once the character is grounded.
 */
using UnityEngine;
using MStateMachine;

public class InAirState : State<SkiState>
{
    /// <summary>
    /// Both sub-states are created once with this object, so Execute can test the current sub-state
    /// by reference against idleState.
    /// </summary>
    public IdleInAirState idleState = new IdleInAirState();
    public StuntSkillInAirState stuntSkillingState = new StuntSkillInAirState();

    private Quaternion toQuat;
    protected MStateMachine.StateMachine<InAirState> stateMachine;
    private Collision collisionInfo;

    public CharacterContainer charContainer;
    public string charName;

    private float vY;
    private float preHeight;
    
    public InAirState(string charName)
    {
        // The nested machine belongs to this state; Execute advances it once per tick.
        this.stateMachine = new MStateMachine.StateMachine<InAirState>();
        this.stateMachine.Init(this, null, null, null);
        this.charName = charName;
    }

    /// <summary>
    /// 属性
    /// </summary>
    public MStateMachine.StateMachine<InAirState> StateMachine
    {
        get
        {
            return this.stateMachine;
        }
    }

    override public void Execute(SkiState player)
    {
        // charContainer is only assigned in Enter, so Enter must run before Execute or Exit.
        vY = charContainer.charCtrl.GetComponent<Rigidbody>().velocity.y;
        // Example: vY = -6 gives preHeight 1.4; with heightFromGround 1.0 the character is falling
        // and 1.4 > 1.0, so PreLanding fires, but only while the idle sub-state is current.
        preHeight = Mathf.Abs(0.23333333f * vY);
        if (vY < 0 && preHeight > charContainer.charCtrl.heightFromGround)
        {
            if (stateMachine.CurState == idleState)
            {
                charContainer.charAnimCtrl.PreLanding();
            }
        }
        
        // The sub-state is updated before the grounded check, so it still runs once on the tick
        // the character lands.
        this.stateMachine.Update();
        if (charContainer.charCtrl.IsGrounded())
        {
            player.StateMachine.ChangeState(player.onGroundState);
        }
    }

    override public void Enter(SkiState player)
    {
        charContainer = MainSceneContainer.Instance.GetCharContainer(charName);
        charContainer.CurrMainState = CharacterContainer.MainState.InAir;
        if (!charContainer.isAi)
        {
            // 重置上一轮的 油门按钮按下 逻辑：先锁定跳台的油门按钮
            charContainer.SkillInputManager.SetJumpPressed(false);
            UIController.Instance.skillInputManager.SetSkillBtnEnable();
        }
        // Clearing to null first means each entry starts from the stunt sub-state, whatever
        // sub-state the previous jump left behind.
        stateMachine.ChangeState(null);
        stateMachine.ChangeState(stuntSkillingState);
    }
    override public void Exit(SkiState player)
    {
        // Enter enables the skill buttons only for a human player, so only that case disables them
        // here.
        if (!charContainer.isAi)
        {
            UIController.Instance.skillInputManager.SetSkillBtnDisable();
        }
    }

    public void OnCollision(Collision collision)
    {
    }
}
