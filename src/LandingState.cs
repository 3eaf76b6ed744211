/*
 * Handles a character's landing inside the on-ground state machine. Enter caches the controllers,
 * clears the flags and, for non-AI characters only, calls Init. Init sorts the inner object's
 * pre-landing rotation into three cases: near upright (ease it 180 degrees), tilted past the
 * fall-over angle (snap it and switch to the fall-over state), or sideways (just wait for the
 * animation). Execute calls DoLanding until isLanded is set, then snaps the inner object to toQuat
 * and picks the next state from the current input.
 */
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class LandingState : State<OnGroundState>
{
    // Flying外部状态机和落地内部状态机状态转移
    // 外部：Falling => 内部：Landing


    #region 共用参数

    bool isLanded;
    float angleToRotate = 0;
    /// <summary>
    /// Target local rotation for the inner object, taken from the shared initial rotation; nothing
    /// in this class reassigns it.
    /// </summary>
    Quaternion toQuat = CommonContainer.Constants.InnerObjInitialRotation;
    Vector3 normal;
    Vector3 touchPoint;
    /// <summary>
    /// Re-read from charCtrl on every Enter; Init does nothing when it is missing.
    /// </summary>
    private GameObject innerObj_;
    private bool shouldAjust180 = false;    // 是否调整180度
    private float diffAngleAroundY = 0;     // 绕Y轴的角度差

    /// <summary>
    /// All four controllers are fetched in Enter, so Execute depends on Enter having run first.
    /// </summary>
    private InputController inputCtrl;
    private CharacterAnimController charAnimCtrl;
    private MCharacterController charCtrl;
    private SkillController skillCtrl;

    #endregion

    #region Execute方法
    /// <summary>
    /// Before landing finishes, Left, Right, SlowDown or Moveforward input leaves the state at
    /// once, so directional input cuts the landing short; None keeps waiting. After landing, None
    /// also goes to the moveforward state.
    /// </summary>
    public override void Execute(OnGroundState onGroundState)
    {
        /*
         * 优化落地动画
         */
        if (!isLanded)
        {
            DoLanding(onGroundState); // 播放idle2动画，调整朝向

            // 如果不需要调整180度，就要特殊调整一下
            if (!shouldAjust180)
            {
                // In the non-180 cases this reset runs on every call until landing finishes, not
                // just once.
                charCtrl.ResetCharacterRotation(0.010f);
            }

            switch (inputCtrl.CurrOnGroundInputting)
            {
                case InputController.OnGroundInputting.Left:
                    // ChangeState is called first, so the rotation reset below still runs after
                    // the switch.
                    onGroundState.StateMachine.ChangeState(onGroundState.turningLeftState);
                    charCtrl.ResetCharacterRotation(0.010f);
                    break;
                case InputController.OnGroundInputting.Right:
                    onGroundState.StateMachine.ChangeState(onGroundState.turningRightState);
                    charCtrl.ResetCharacterRotation(0.010f);
                    break;
                case InputController.OnGroundInputting.SlowDown:
                    onGroundState.StateMachine.ChangeState(onGroundState.slowDownState);
                    charCtrl.ResetCharacterRotation(0.010f);
                    break;
                case InputController.OnGroundInputting.Moveforward:
                    onGroundState.StateMachine.ChangeState(onGroundState.moveforwardState);
                    charCtrl.ResetCharacterRotation(0.010f);
                    break;
            }
        }
        else
        {
            // 如果落地（已经播放完idle2动画了，开始修正角色血条朝向了）
            innerObj_.transform.localRotation = toQuat; // 摸平血条，但会有这一帧的错误显示，因为是瞬移

            // 如果在两个内环间狂按左右键，会导致innerObj并没有落地
            // 即角色播放的不是Idle_2动画
            // 实际上只要是落地结束后，输入相应动作指令就直接转换动作即可
            switch (inputCtrl.CurrOnGroundInputting)
            {
                case InputController.OnGroundInputting.Left:
                    onGroundState.StateMachine.ChangeState(onGroundState.turningLeftState);
                    break;
                case InputController.OnGroundInputting.Right:
                    onGroundState.StateMachine.ChangeState(onGroundState.turningRightState);
                    break;
                case InputController.OnGroundInputting.None:
                    //这段逻辑和当初加事件里的不一致，是因为要求落地后补上匀速，这里强行补上匀速（因为疏靠我们的规则，只要是松手，一律用滚动进入匀速
                    onGroundState.StateMachine.ChangeState(onGroundState.moveforwardState);
                    break;
                case InputController.OnGroundInputting.SlowDown:
                    onGroundState.StateMachine.ChangeState(onGroundState.slowDownState);
                    break;
                case InputController.OnGroundInputting.Moveforward:
                    onGroundState.StateMachine.ChangeState(onGroundState.moveforwardState);
                    break;
            }
        }
    }
    #endregion
    #region 落地Funcs
    /// <summary>
    /// Sets isLanded once the landing animation reports done, and in the 180 case also requires the
    /// inner object to be within 2 degrees of toQuat.
    /// </summary>
    private void DoLanding(OnGroundState onGroundState)
    {
        if (shouldAjust180)
        {
            // Moves a tenth of the remaining way each call, so the gap shrinks geometrically and
            // reaching 2 degrees can take many calls.
            innerObj_.transform.localRotation = Quaternion.Lerp(innerObj_.transform.localRotation, toQuat, 0.1f);
            
            // 由于这里是瞬切角色朝向，因此只有角色朝向接近目标时才代表落地成功，否则播完Idle2直接切，角色肯定会瞬切角色朝向，会非常难看
            if (charAnimCtrl.Landing() && Quaternion.Angle(innerObj_.transform.localRotation, toQuat) < 2f)
            {
                isLanded = true;
            }
        }
        else
        {
            if (charAnimCtrl.Landing())
            {
                isLanded = true;
            }
        }
    }    
    #endregion

    #region Init、Enter、Exit
    /// <summary>
    /// Picks the landing case by comparing the inner object's rotation before touchdown with the
    /// target.
    /// </summary>
    private void Init(OnGroundState onGroundState)
    {
        if (!innerObj_) return;

        Vector3 v1 = innerObj_.transform.localRotation.eulerAngles;
        // Only x and z are compared, and yaw is ignored; DeltaAngle handles wrap-around, so 358
        // against 2 gives 4 and passes the test.
        Vector3 v2 = toQuat.eulerAngles;
        // 落地前，如果角色是面向前方的，走区间1规则，innerObj_需要纠正180度
        if (Mathf.Abs(Mathf.DeltaAngle(v1.x, v2 .x)) < 10 && Mathf.Abs(Mathf.DeltaAngle(v1.z, v2.z)) < 10)
        {
            isLanded = false;
            shouldAjust180 = true;  // 要调整180度
            skillCtrl.PostOnRollingSkill(true); // 若落地前长按冲刺未松手落地，则需要进行继续冲刺

            skillCtrl.PostOnStuntSkill();       // 落地后才能打表现
            return;
        }
            

        // World-space angle between the inner object's up axis and the container's up axis.
        var angle = Vector3.Angle(innerObj_.transform.up, onGroundState.charContainer.transform.up);
        if (angle > CommonContainer.Constants.minFallOverAngle)
        {
            // 落地前，如果角色是背对后方的，走区间2规则，根据落地前角色朝向，自动课题发一个播完后的起身摔倒
            isLanded = false;
            shouldAjust180 = false;  // 不需要调整180度
            // Snapped before the state change so the fall-over state starts from the target
            // rotation.
            innerObj_.transform.localRotation = toQuat;
            skillCtrl.PostOnRollingSkill(false); // 落地时有这种情况，原始绑定的有保留，后续无需再绑定之前新绑定的状态

            skillCtrl.PostOnStuntSkill();       // 落地后才能打表现
            // Init runs from Enter, so this leaves the landing state during its own Enter.
            onGroundState.StateMachine.ChangeState(onGroundState.fallOverState);
        }
        else
        {
            // 落地前，如果角色是侧躺的，走区间3规则，根据落地前角色朝向，纠正
            /**
             前置知识:
             动画播放器动画播放完会处在一个稳定点。Idle 动画的开头和结尾随着形体的过度都是紧密结合在一起的，
             这里可以相信动作设计者制作的动画默认整个循环动画可以首尾衔接，如果不可以则可以相互调整制作（动作的事情相信动作师）。
             待机时角色要保持在动画的稳定点结尾，这时产生了不播放了的效果。
             落地会触发待机中的 落地动画，但不播放了。我们发现角色也会调整到roundtoQuar，所以可以得出结论：动画播放达到稳定点，调整朝向达到稳定点
             */
            isLanded = false;
            shouldAjust180 = false;  // 不需要调整180度
            skillCtrl.PostOnRollingSkill(true); // 落地时有这种情况，原始绑定的有保留，后续无需再绑定之前新绑定的状态

            skillCtrl.PostOnStuntSkill();       // 落地后才能打表现
        }
    }
    /// <summary>
    /// Resets both flags on every entry. AI characters skip Init, so shouldAjust180 stays false and
    /// DoLanding only waits for the animation.
    /// </summary>
    public override void Enter(OnGroundState onGroundState)
    {

        inputCtrl = onGroundState.charContainer.inputCtrl;
        charAnimCtrl = onGroundState.charContainer.charAnimCtrl;
        charCtrl = onGroundState.charContainer.charCtrl;
        skillCtrl = onGroundState.charContainer.skillCtrl;

        innerObj_ = charCtrl.innerObj;
        shouldAjust180 = false;
        isLanded = false;
        
        // Set before Init, which may immediately switch to the fall-over state.
        onGroundState.charContainer.CurrChildState = CharacterContainer.ChildState.Landing;
        // AI不需要落地规则
        if (onGroundState.charContainer.isAi){}
        else
        {
            Init(onGroundState);
        }
    }
    //状态退出的时候
    public override void Exit(OnGroundState onGroundState)
    {
        //在没有状态的时候改变视角吧
        //整个过程仅存在一帧，若Falling永久改虚拟机相关，此部分需要修改
        CommonContainer.Constants.CameraRotateAlongCharacter = true;

    }
    #endregion
}
