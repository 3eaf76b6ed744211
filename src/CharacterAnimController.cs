/*
 * Drives a character's legacy Animation component. Awake looks up each clip's state and gives it a
 * layer and a wrap mode. Ground calls (SpeedUp, SuperSpeedUp, MoveForward, TurningLeft,
 * TurningRight) set blend targets and ease the locomotion clip weights toward them through
 * UpdateAnimWeight. Slow-down, air, landing and finish calls crossfade or play whole clips. The
 * shared prevAnim field records the last chosen state; while it is a slow-down clip, ground calls
 * are turned into a cancel or ignored. The cancelingSlowDown and isSlowingDown flags decide how
 * CancelSlowDown and its coroutine return the character to moving forward.
 */
using System.Collections;
using UnityEngine;

public class CharacterAnimController : MonoBehaviour
{
    /// <summary>
    /// Layer numbers of the clips, set in Awake.
    /// </summary>
    private class AnimLayer
    {
        /// <summary>
        /// Layers of the clips; a state on a higher layer overrides lower ones in the legacy
        /// Animation system, so cheer at 10 covers everything else.
        /// </summary>
        public const int HandShake = 2;

        public const int PrepareJiquan = 1;

        public const int PrepareBaishou = 1;

        public const int MoveForward = 2;

        public const int TurnLeft = 2;

        public const int TurnRight = 2;

        public const int SpeedUp = 2;

        public const int SuperSpeedUp = 2;

        public const int SlowDown = 2;

        public const int Jump = 2;

        public const int IdleInAir = 2;

        public const int RollingInAir = 2;

        public const int Landing = 2;

        public const int PreLanding = 2;

        public const int FallOver = 2;

        public const int Cheer = 10;

        public const int GlideIdle = 3;
    }

    /// <summary>
    /// Target blend weight for each of the seven locomotion clips that UpdateAnimWeight eases
    /// toward; the ground methods usually set targets that sum to 1.
    /// </summary>
    private struct TargetWeight
    {
        public float left;

        public float right;

        public float forward;

        public float speedUp;

        public float lSlowDown;

        public float rSlowDown;

        public float superSpeedUp;

        public TargetWeight(float left, float right, float forward, float speedUp, float lSlowDown, float rSlowDown, float superSpeedUp = 0f)
        {
            this.left = left;
            this.right = right;
            this.forward = forward;
            this.speedUp = speedUp;
            this.lSlowDown = lSlowDown;
            this.rSlowDown = rSlowDown;
            this.superSpeedUp = superSpeedUp;
        }

        public void Set(float left, float right, float forward, float speedUp, float lSlowDown, float rSlowDown, float superSpeedUp = 0f)
        {
            this.left = left;
            this.right = right;
            this.forward = forward;
            this.speedUp = speedUp;
            this.lSlowDown = lSlowDown;
            this.rSlowDown = rSlowDown;
            this.superSpeedUp = superSpeedUp;
        }

        /// <summary>
        /// Replaces all seven targets at once by assigning the whole struct.
        /// </summary>
        public void Set(TargetWeight tw)
        {
            this = tw;
        }
    }

    /// <summary>
    /// How UpdateAnimWeight moves each weight toward its target; weightLerpTime * Time.deltaTime
    /// acts as a fraction, a step size or a smoothing time, depending on the mode.
    /// </summary>
    public enum UpdateWeightMode
    {
        Lerp = 0,
        SmoothDamp = 1,
        MoveTowards = 2
    }

    public CharacterContainer charCtnr;

    public MCharacterController charCtrl;

    public float toBumpLerpRatio;

    public float toBeSelectLerpRatio;

    /// <summary>
    /// Cached clip states, filled in Awake from clip names; the names must exist on the Animation
    /// component, or the indexer gives null and the setup below throws.
    /// </summary>
    private AnimationState prepareJiquanAnim, prepareBaishouAnim, moveForwardAnim, turnLeftAnim, turnRightAnim, speedUpAnim, superSpeedUpAnim, slowDownLeftAnim, slowDownRightAnim,
                    fallOverAnim, cheerAnim, jumpLeftAnim, jumpRightAnim, preJumpAnim, jumpAnim, idleInAirAnim, rollingVertInAirAnim, rollingHorizInAirAnim, landingAnim, preLandingAnim, glideIdleAnim;

    /// <summary>
    /// Last state chosen by this controller; a slow-down value here makes the ground calls divert
    /// to CancelSlowDown or return early.
    /// </summary>
    private AnimationState prevAnim;

    private TargetWeight targetWeight = new TargetWeight(0f, 0f, 0f, 0f, 0f, 0f, 0f);

    public float weightLerpTime = 2.5f;

    /// <summary>
    /// Numerator of the speed-based rate computed in TurningLeft and TurningRight.
    /// </summary>
    public float temp = 2f;

    /// <summary>
    /// Forward speed at which the lean reaches its full input value; slower speeds scale the lean
    /// down proportionally.
    /// </summary>
    public float leanRatioDownSpeed = 15f;

    public float leftRightLerpSpeed = 3f;

    public float toMoveforwardLerpRatio = 0.5f;

    private bool isAi;

    public float toCheerLerpRatio = 0.2f;

    public float toSpeedUpLerpRatio = 0.5f;

    public float toTurningLerpRatio = 0.5f;

    public float toLandingLerpRatio = 0.1f;

    public float toSlowDownLerpRatio = 0.3f;

    public float toIdleInAirLerpRatio = 0.5f;

    public float toJumpLerpRatio = 0.5f;

    private float targetLeanRatio;

    private float prevLeanRatio;

    private bool leanRatioChanged;

    public UpdateWeightMode updateWeightMode;

    /// <summary>
    /// Velocity reference that every SmoothDamp call in UpdateAnimWeight passes by ref.
    /// </summary>
    public float v;

    /// <summary>
    /// cancelingSlowDown is true while the jump-out coroutine runs; isSlowingDown is true while the
    /// slow-down clip is still in its first toSlowDownLerpRatio seconds.
    /// </summary>
    public bool cancelingSlowDown, isSlowingDown;

    /// <summary>
    /// Clip time of slow-down-left as read by the last LeftSlowDown call.
    /// </summary>
    public float leftSlowDownTime;

    public float rightSlowDownTime;

    private void Awake()
    {
        // Default wrap mode for the component; the per-clip settings below override it for the
        // cached states.
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        prepareJiquanAnim = GetComponent<Animation>()["prepare-jiquan"];
        prepareBaishouAnim = GetComponent<Animation>()["prepare-baishou"];
        preJumpAnim = GetComponent<Animation>()["prejump"];
        jumpAnim = GetComponent<Animation>()["jump"];
        jumpLeftAnim = GetComponent<Animation>()["jump-left"];
        jumpRightAnim = GetComponent<Animation>()["jump-right"];
        moveForwardAnim = GetComponent<Animation>()["move-forward"];
        turnLeftAnim = GetComponent<Animation>()["zc-zqx"];
        turnRightAnim = GetComponent<Animation>()["zc-yqx"];
        speedUpAnim = GetComponent<Animation>()["speed-up"];
        superSpeedUpAnim = GetComponent<Animation>()["super-speed-up"];
        slowDownLeftAnim = GetComponent<Animation>()["slow-down-left"];
        slowDownRightAnim = GetComponent<Animation>()["slow-down-right"];
        fallOverAnim = GetComponent<Animation>()["stand-up-back"];
        cheerAnim = GetComponent<Animation>()["cheer"];
        idleInAirAnim = GetComponent<Animation>()["idle-air"];
        rollingVertInAirAnim = GetComponent<Animation>()["rolling-vert-air"];
        rollingHorizInAirAnim = GetComponent<Animation>()["rolling-horiz-air"];
        landingAnim = GetComponent<Animation>()["landing"];
        preLandingAnim = GetComponent<Animation>()["prelanding"];
        glideIdleAnim = GetComponent<Animation>()["glide-idle"];
        prepareJiquanAnim.layer = AnimLayer.PrepareJiquan;
        prepareBaishouAnim.layer = AnimLayer.PrepareBaishou;
        prepareBaishouAnim = GetComponent<Animation>()["prepare-baishou"];
        preJumpAnim.layer = AnimLayer.Jump;
        jumpAnim.layer = AnimLayer.Jump;
        jumpLeftAnim.layer = AnimLayer.Jump;
        jumpRightAnim.layer = AnimLayer.Jump;
        moveForwardAnim.layer = AnimLayer.MoveForward;
        turnLeftAnim.layer = AnimLayer.TurnLeft;
        turnRightAnim.layer = AnimLayer.TurnRight;
        speedUpAnim.layer = AnimLayer.SpeedUp;
        superSpeedUpAnim.layer = AnimLayer.SuperSpeedUp;
        slowDownLeftAnim.layer = AnimLayer.SlowDown;
        slowDownRightAnim.layer = AnimLayer.SlowDown;
        idleInAirAnim.layer = AnimLayer.IdleInAir;
        rollingVertInAirAnim.layer = AnimLayer.RollingInAir;
        rollingHorizInAirAnim.layer = AnimLayer.RollingInAir;
        fallOverAnim.layer = AnimLayer.FallOver;
        landingAnim.layer = AnimLayer.Landing;
        preLandingAnim.layer = AnimLayer.PreLanding;
        cheerAnim.layer = AnimLayer.Cheer;
        glideIdleAnim.layer = AnimLayer.GlideIdle;
        prepareJiquanAnim.wrapMode = WrapMode.Loop;
        prepareBaishouAnim.wrapMode = WrapMode.Loop;
        // ClampForever holds the last frame and lets the state's time run past its length, which
        // is what the Landing and FallOver completion checks compare against.
        preJumpAnim.wrapMode = WrapMode.ClampForever;
        jumpAnim.wrapMode = WrapMode.ClampForever;
        jumpLeftAnim.wrapMode = WrapMode.ClampForever;
        jumpRightAnim.wrapMode = WrapMode.ClampForever;
        moveForwardAnim.wrapMode = WrapMode.Loop;
        turnLeftAnim.wrapMode = WrapMode.Loop;
        turnRightAnim.wrapMode = WrapMode.Loop;
        speedUpAnim.wrapMode = WrapMode.Loop;
        superSpeedUpAnim.wrapMode = WrapMode.Loop;
        slowDownLeftAnim.wrapMode = WrapMode.ClampForever;
        slowDownRightAnim.wrapMode = WrapMode.ClampForever;
        idleInAirAnim.wrapMode = WrapMode.Loop;
        rollingVertInAirAnim.wrapMode = WrapMode.Loop;
        rollingHorizInAirAnim.wrapMode = WrapMode.Loop;
        fallOverAnim.wrapMode = WrapMode.ClampForever;
        landingAnim.wrapMode = WrapMode.ClampForever;
        preLandingAnim.wrapMode = WrapMode.Loop;
        // Once lets cheer stop by itself at its end instead of repeating.
        cheerAnim.wrapMode = WrapMode.Once;
        glideIdleAnim.wrapMode = WrapMode.Loop;
        // Starting from move-forward means no slow-down counts as active before the first ground
        // call.
        prevAnim = moveForwardAnim;
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Reads the AI flag from the container registered under this object's root name, so charCtnr
    /// and that registration must exist before it runs; Start calls it, and it can be called again
    /// to refresh both fields.
    /// </summary>
    public void Init()
    {
        isAi = MainSceneContainer.Instance.GetCharContainer(transform.root.name).isAi;
        charCtrl = charCtnr.charCtrl;
    }

    /// <summary>
    /// Moves each locomotion weight one step toward targetWeight. It has to be called every frame
    /// to converge. Example in Lerp mode with weightLerpTime 2.5 and deltaTime 0.02: each call
    /// closes 5% of the gap, so a weight at 0 with target 1 goes to 0.05, then 0.0975. In
    /// MoveTowards mode the same numbers give a fixed 0.05 step, reaching 1 after 20 calls.
    /// </summary>
    private void UpdateAnimWeight()
    {
        if (updateWeightMode == UpdateWeightMode.Lerp)
        {
            turnLeftAnim.weight = Mathf.Lerp(turnLeftAnim.weight, targetWeight.left, weightLerpTime * Time.deltaTime);
            turnRightAnim.weight = Mathf.Lerp(turnRightAnim.weight, targetWeight.right, weightLerpTime * Time.deltaTime);
            moveForwardAnim.weight = Mathf.Lerp(moveForwardAnim.weight, targetWeight.forward, weightLerpTime * Time.deltaTime);
            speedUpAnim.weight = Mathf.Lerp(speedUpAnim.weight, targetWeight.speedUp, weightLerpTime * Time.deltaTime);
            slowDownLeftAnim.weight = Mathf.Lerp(slowDownLeftAnim.weight, targetWeight.lSlowDown, weightLerpTime * Time.deltaTime);
            slowDownRightAnim.weight = Mathf.Lerp(slowDownRightAnim.weight, targetWeight.rSlowDown, weightLerpTime * Time.deltaTime);
            superSpeedUpAnim.weight = Mathf.Lerp(superSpeedUpAnim.weight, targetWeight.superSpeedUp, weightLerpTime * Time.deltaTime);
        }
        else if (updateWeightMode == UpdateWeightMode.MoveTowards)
        {
            turnLeftAnim.weight = Mathf.MoveTowards(turnLeftAnim.weight, targetWeight.left, weightLerpTime * Time.deltaTime);
            turnRightAnim.weight = Mathf.MoveTowards(turnRightAnim.weight, targetWeight.right, weightLerpTime * Time.deltaTime);
            moveForwardAnim.weight = Mathf.MoveTowards(moveForwardAnim.weight, targetWeight.forward, weightLerpTime * Time.deltaTime);
            speedUpAnim.weight = Mathf.MoveTowards(speedUpAnim.weight, targetWeight.speedUp, weightLerpTime * Time.deltaTime);
            slowDownLeftAnim.weight = Mathf.MoveTowards(slowDownLeftAnim.weight, targetWeight.lSlowDown, weightLerpTime * Time.deltaTime);
            slowDownRightAnim.weight = Mathf.MoveTowards(slowDownRightAnim.weight, targetWeight.rSlowDown, weightLerpTime * Time.deltaTime);
            superSpeedUpAnim.weight = Mathf.Lerp(superSpeedUpAnim.weight, targetWeight.superSpeedUp, weightLerpTime * Time.deltaTime);
        }
        else if (updateWeightMode == UpdateWeightMode.SmoothDamp)
        {
            turnLeftAnim.weight = Mathf.SmoothDamp(turnLeftAnim.weight, targetWeight.left, ref v, weightLerpTime * Time.deltaTime);
            turnRightAnim.weight = Mathf.SmoothDamp(turnRightAnim.weight, targetWeight.right, ref v, weightLerpTime * Time.deltaTime);
            moveForwardAnim.weight = Mathf.SmoothDamp(moveForwardAnim.weight, targetWeight.forward, ref v, weightLerpTime * Time.deltaTime);
            // The smoothing time for speed-up is doubled, so that weight settles more slowly than
            // the others in this mode.
            speedUpAnim.weight = Mathf.SmoothDamp(speedUpAnim.weight, targetWeight.speedUp, ref v, weightLerpTime * Time.deltaTime * 2f);
            slowDownLeftAnim.weight = Mathf.SmoothDamp(slowDownLeftAnim.weight, targetWeight.lSlowDown, ref v, weightLerpTime * Time.deltaTime);
            slowDownRightAnim.weight = Mathf.SmoothDamp(slowDownRightAnim.weight, targetWeight.rSlowDown, ref v, weightLerpTime * Time.deltaTime);
            superSpeedUpAnim.weight = Mathf.Lerp(superSpeedUpAnim.weight, targetWeight.superSpeedUp, weightLerpTime * Time.deltaTime);
        }
        // Air, landing and fall-over weights decay toward zero on every ground update, so those
        // poses fade out once ground movement resumes.
        idleInAirAnim.weight = Mathf.Lerp(idleInAirAnim.weight, 0f, weightLerpTime * Time.deltaTime);
        landingAnim.weight = Mathf.Lerp(landingAnim.weight, 0f, weightLerpTime * Time.deltaTime);
        fallOverAnim.weight = Mathf.Lerp(fallOverAnim.weight, 0f, weightLerpTime * Time.deltaTime);
        // Re-enables the blended ground states so their weights apply again after a StopAll
        // crossfade or Play elsewhere has stopped them.
        turnLeftAnim.enabled = true;
        turnRightAnim.enabled = true;
        moveForwardAnim.enabled = true;
        speedUpAnim.enabled = true;
        superSpeedUpAnim.enabled = true;
    }

    public void PrepareJiquan()
    {
        // StopAll fades out every other clip, so the ready pose replaces any blend in progress.
        GetComponent<Animation>().CrossFade("prepare-jiquan", toMoveforwardLerpRatio, PlayMode.StopAll);
    }

    public void PrepareBaishou()
    {
        GetComponent<Animation>().CrossFade("prepare-baishou", toMoveforwardLerpRatio, PlayMode.StopAll);
    }

    public void Idle()
    {
        GetComponent<Animation>().CrossFade("move-forward", toMoveforwardLerpRatio, PlayMode.StopAll);
    }

    /// <summary>
    /// While a slow-down is active this starts the cancel (once) and leaves the weights alone;
    /// otherwise it targets full speed-up and takes one easing step.
    /// </summary>
    public void SpeedUp()
    {
        if (prevAnim == slowDownLeftAnim || prevAnim == slowDownRightAnim)
        {
            if (!cancelingSlowDown)
            {
                CancelSlowDown();
            }
            return;
        }
        weightLerpTime = 2.5f;
        targetWeight.Set(0f, 0f, 0f, 1f, 0f, 0f, 0f);
        UpdateAnimWeight();
        prevAnim = speedUpAnim;
    }

    public void SuperSpeedUp()
    {
        // Unlike SpeedUp, a super speed-up request during a slow-down is ignored without starting
        // a cancel.
        if (prevAnim == slowDownLeftAnim || prevAnim == slowDownRightAnim)
        {
            return;
        }
        weightLerpTime = 2.5f;
        targetWeight.Set(0f, 0f, 0f, 0f, 0f, 0f, 1f);
        UpdateAnimWeight();
        prevAnim = superSpeedUpAnim;
    }

    public void MoveForwardAfterPrepare()
    {
        // Both prepare clips are stopped explicitly, whichever one was playing, before the
        // crossfade.
        GetComponent<Animation>().Stop("prepare-baishou");
        GetComponent<Animation>().Stop("prepare-jiquan");
        GetComponent<Animation>().CrossFade("move-forward", toMoveforwardLerpRatio, PlayMode.StopAll);
    }

    public void MoveForward()
    {
        // AI characters skip this and the other gated calls, so their clip weights are left as
        // they are.
        if (isAi)
            return;
        if (prevAnim == slowDownLeftAnim || prevAnim == slowDownRightAnim)
        {
            if (!cancelingSlowDown)
            {
                CancelSlowDown();
            }
            return;
        }
        targetWeight.Set(0f, 0f, 1f, 0f, 0f, 0f, 0f);
        weightLerpTime = 2.5f;
        UpdateAnimWeight();
        prevAnim = moveForwardAnim;
    }

    public void TurningLeft()
    {
        if (isAi)
            return;
        if (prevAnim == slowDownLeftAnim || prevAnim == slowDownRightAnim)
        {
            if (!cancelingSlowDown)
            {
                CancelSlowDown();
            }
            return;
        }
        // The lean is the input lean scaled by speed. Example: input 0.8, forward speed 7.5,
        // leanRatioDownSpeed 15 gives 0.8 * 0.5 = 0.4. At or above leanRatioDownSpeed the full
        // input lean is used.
        targetLeanRatio = charCtnr.inputCtrl.leanRatio * Mathf.Clamp01(charCtnr.charCtrl.currForwardSpeed / leanRatioDownSpeed);
        weightLerpTime = temp / (charCtnr.charCtrl.currForwardSpeed / leanRatioDownSpeed);
        if (weightLerpTime > leftRightLerpSpeed)
        {
            weightLerpTime = leftRightLerpSpeed;
        }
        // The turning blend rate used below is leftRightLerpSpeed.
        weightLerpTime = leftRightLerpSpeed;
        float lr = targetLeanRatio;
        // Only a positive lean changes the targets; the remainder 1 - lr goes to speed-up when the
        // speed-up input is held, else to forward. With lr 0.4 that gives left 0.4 and forward or
        // speed-up 0.6. A zero or negative lean keeps the previous targets, which still get an
        // easing step.
        if (lr > 0f)
        {
            if (charCtnr.inputCtrl.SpeedUpPressing)
            {
                targetWeight.Set(lr, 0f, 0f, 1f - lr, 0f, 0f, 0f);
                prevAnim = speedUpAnim;
            }
            else
            {
                targetWeight.Set(lr, 0f, 1f - lr, 0f, 0f, 0f, 0f);
                prevAnim = turnLeftAnim;
            }
        }
        UpdateAnimWeight();
    }

    public void TurningRight()
    {
        if (isAi)
            return;
        if (prevAnim == slowDownLeftAnim || prevAnim == slowDownRightAnim)
        {
            if (!cancelingSlowDown)
            {
                CancelSlowDown();
            }
            return;
        }
        targetLeanRatio = charCtnr.inputCtrl.leanRatio * Mathf.Clamp01(charCtnr.charCtrl.currForwardSpeed / leanRatioDownSpeed);
        weightLerpTime = temp / (charCtnr.charCtrl.currForwardSpeed / leanRatioDownSpeed);
        if (weightLerpTime > leftRightLerpSpeed)
        {
            weightLerpTime = leftRightLerpSpeed;
        }
        weightLerpTime = leftRightLerpSpeed;
        float rr = targetLeanRatio;
        // Mirrors TurningLeft with the lean assigned to the right-turn clip.
        if (rr > 0f)
        {
            if (charCtnr.inputCtrl.SpeedUpPressing)
            {
                targetWeight.Set(0f, rr, 0f, 1f - rr, 0f, 0f, 0f);
                prevAnim = speedUpAnim;
            }
            else
            {
                targetWeight.Set(0f, rr, 1f - rr, 0f, 0f, 0f, 0f);
                prevAnim = turnRightAnim;
            }
        }
        UpdateAnimWeight();
        prevAnim = turnRightAnim;
    }

    /// <summary>
    /// Early in the slow-down, while isSlowingDown is set, it crossfades straight back to
    /// move-forward. Later it plays the jump clip for the side slowed toward and waits
    /// toJumpLerpRatio seconds in WaitCanceling before resuming. Setting cancelingSlowDown first
    /// keeps the callers from restarting the jump on every frame while the coroutine waits.
    /// </summary>
    private void CancelSlowDown()
    {
        if (isSlowingDown)
        {
            GetComponent<Animation>().CrossFade("move-forward", toMoveforwardLerpRatio);
            prevAnim = moveForwardAnim;
            isSlowingDown = false;
            return;
        }
        cancelingSlowDown = true;
        if (prevAnim == slowDownLeftAnim)
        {
            GetComponent<Animation>().Play("jump-left");
        }
        else
        {
            GetComponent<Animation>().Play("jump-right");
        }
        StartCoroutine(WaitCanceling(toJumpLerpRatio));
    }

    /// <summary>
    /// Finishes a cancel: after the delay it returns to move-forward and clears the flag, so ground
    /// calls take effect again.
    /// </summary>
    private IEnumerator WaitCanceling(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GetComponent<Animation>().CrossFade("move-forward", toMoveforwardLerpRatio);
        cancelingSlowDown = false;
        prevAnim = moveForwardAnim;
    }

    /// <summary>
    /// Only the first call of a slow-down starts the crossfade; later calls just refresh the flag
    /// and time. Example with toSlowDownLerpRatio 0.3: clip time 0.1 sets isSlowingDown true, and
    /// 0.5 sets it false. A call while the other side's slow-down is active does not crossfade; it
    /// only reads this clip's time.
    /// </summary>
    public void LeftSlowDown()
    {
        if (isAi)
            return;
        if (prevAnim != slowDownLeftAnim && prevAnim != slowDownRightAnim)
        {
            GetComponent<Animation>().CrossFade("slow-down-left", toSlowDownLerpRatio, PlayMode.StopAll);
            prevAnim = slowDownLeftAnim;
        }
        isSlowingDown = slowDownLeftAnim.time < toSlowDownLerpRatio;
        leftSlowDownTime = slowDownLeftAnim.time;
    }

    /// <summary>
    /// Mirrors LeftSlowDown for the right side.
    /// </summary>
    public void RightSlowDown()
    {
        if (isAi)
            return;
        if (prevAnim != slowDownLeftAnim && prevAnim != slowDownRightAnim)
        {
            GetComponent<Animation>().CrossFade("slow-down-right", toSlowDownLerpRatio, PlayMode.StopAll);
            prevAnim = slowDownRightAnim;
        }
        isSlowingDown = slowDownRightAnim.time < toSlowDownLerpRatio;
        rightSlowDownTime = slowDownRightAnim.time;
    }

    public void PreJump()
    {
        GetComponent<Animation>().CrossFade("prejump", 0.2f);
    }

    public void Jump()
    {
        // Jump blends back into move-forward over 0.1 s rather than playing a jump clip.
        GetComponent<Animation>().CrossFade("move-forward", 0.1f);
    }

    public void IdleInAir()
    {
        if (isAi)
            return;
        prevAnim = idleInAirAnim;
        GetComponent<Animation>().CrossFade("idle-air", toIdleInAirLerpRatio);
    }

    public void RollingVertInAir()
    {
        prevAnim = rollingVertInAirAnim;
        GetComponent<Animation>().CrossFade("rolling-vert-air", toIdleInAirLerpRatio);
    }

    public void RollingHorizInAir()
    {
        prevAnim = rollingHorizInAirAnim;
        GetComponent<Animation>().CrossFade("rolling-horiz-air", toIdleInAirLerpRatio);
    }

    private void StopInAirAnims()
    {
        GetComponent<Animation>().Stop("rolling-horiz-air");
        GetComponent<Animation>().Stop("rolling-vert-air");
        GetComponent<Animation>().Stop("idle-air");
    }

    /// <summary>
    /// Returns true once the landing clip has reached its end; because it is ClampForever, time
    /// keeps counting past length, so a caller can poll this every frame. AI characters get true at
    /// once without any animation change.
    /// </summary>
    public bool Landing()
    {
        if (isAi)
            return true;
        StopInAirAnims();
        prevAnim = landingAnim;
        GetComponent<Animation>().CrossFade("landing", toLandingLerpRatio);
        return landingAnim.length <= landingAnim.time;
    }

    public void PreLanding()
    {
        if (isAi)
            return;
        prevAnim = preLandingAnim;
        GetComponent<Animation>().CrossFade("prelanding", toLandingLerpRatio);
    }

    /// <summary>
    /// Polled like Landing: true once stand-up-back has played to its end.
    /// </summary>
    public bool FallOver()
    {
        prevAnim = fallOverAnim;
        GetComponent<Animation>().CrossFade("stand-up-back", 0.1f);
        return fallOverAnim.length <= fallOverAnim.time;
    }

    public void CharFinished(bool isCheer)
    {
        if (isCheer)
        {
            // For a win the character fades into slow-down-left, and cheer is queued twice so it
            // plays two times after that.
            GetComponent<Animation>().CrossFade("slow-down-left", toTurningLerpRatio, PlayMode.StopAll);
            GetComponent<Animation>().CrossFadeQueued("cheer", toCheerLerpRatio);
            GetComponent<Animation>().CrossFadeQueued("cheer", toCheerLerpRatio);
        }
        else
        {
            GetComponent<Animation>().CrossFade("stand-up-back", toMoveforwardLerpRatio, PlayMode.StopAll);
        }
    }

    public void GlideIdle()
    {
        prevAnim = glideIdleAnim;
        // Resets the playback speed so a pause from RetainAnim does not carry over into a new
        // glide.
        glideIdleAnim.speed = 1f;
        GetComponent<Animation>().Play("glide-idle", PlayMode.StopAll);
    }

    public void GlideLanding()
    {
        GetComponent<Animation>().Play("move-forward", PlayMode.StopAll);
    }

    /// <summary>
    /// Freezes the given state for the given seconds and then sets its speed to 1, whatever the
    /// speed was before.
    /// </summary>
    public void RetainAnim(AnimationState anim, float seconds)
    {
        StartCoroutine(AnimRetain(anim, seconds));
    }

    private IEnumerator AnimRetain(AnimationState anim, float seconds)
    {
        anim.speed = 0f;
        yield return new WaitForSeconds(seconds);
        anim.speed = 1f;
    }

    public void BackPlayGrabRight()
    {
        // Started by name so CancelBackPlayGrabRight can stop the same coroutine by name.
        StartCoroutine("GrabRightBackPlay");
    }

    public void CancelBackPlayGrabRight()
    {
        StopCoroutine("GrabRightBackPlay");
    }

    /// <summary>
    /// Plays grab-right backward from its current point. Time is clamped to the clip length first,
    /// and speed -1 rewinds it to the start. The wait is that remaining time plus 0.1 s; from time
    /// 0.6 it waits 0.7 s. It then restores forward speed and fades to idle-air.
    /// </summary>
    private IEnumerator GrabRightBackPlay()
    {
        AnimationState anim = GetComponent<Animation>()["grab-right"];
        anim.time = ((anim.time <= anim.length) ? anim.time : anim.length);
        anim.speed = -1f;
        GetComponent<Animation>().CrossFade("grab-right");
        yield return new WaitForSeconds(anim.time + 0.1f);
        anim.speed = 1f;
        prevAnim = idleInAirAnim;
        GetComponent<Animation>().CrossFade("idle-air", 0.2f);
    }
}
