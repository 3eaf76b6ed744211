/*
 * Steers a rigidbody rider during each physics step by pulling its velocity toward a target
 * velocity with velocity-change forces. Nothing moves until the GameEventManager.GameStart event
 * sets isStarted, and Start must have run first, since it fills charContainer, the speed
 * attributes and the layer masks. Each FixedUpdate samples the ground under the rider, tilts the
 * body to it, runs the character state machine and then applies ground or air forces. The action
 * methods (SlowDown, MoveForward, SpeedUp, TurningLeft/Right, WrongWay, Finish, Idle) set
 * currTargetSpeed, currStatus and moveSnappyness, and FixedUpdate reads them. One shared DOTween
 * tweener animates moveSnappyness, and each action kills it before it sets or tweens a new value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MCharacterController : MonoBehaviour
{
    /// <summary>
    /// Standard gravity, used for the slope compensation and as the baseline that inAirGravAcc is
    /// measured against when inAirForce is built.
    /// </summary>
    private const float standardGravAcc = 9.81f;
    public AnimationCurve collideSpeedDownCurve;

    /// <summary>
    /// Set by Jump and cleared by KeepJump after jumpDuration. While it is true, every grounded
    /// FixedUpdate adds jumpAcc.
    /// </summary>
    private bool shouldAddJumpForce;
    public float ajustPosRatio = 10.0f;
    public float deltaVeloLimit = 5.0f;
    private bool canJump = true;
    public float jumpDuration = 0.04f;
    public float jumpInterval = 1f;
    public Vector3 jumpAcc = new Vector3(0f, 4f, 0f);
    public ForceMode jumpMode = ForceMode.VelocityChange;

    public float ajustPosThd = 30f;
    /// <summary>
    /// Time.time of the latest OnSuperSpeedUp. SuperSpeedUpOver checks it so that an older
    /// coroutine cannot end a boost that was started again later.
    /// </summary>
    private float superSpeedUpStartTime;

    public bool shouldSuperSpeedUp;
    public bool shouldBoost;
    public bool inAir_Debug;
    private static MCharacterController _instance;
    public GameObject innerObj;
    public GameObject boardObj;
    public float superSpeedUpSpeed = 10.0f;
    public float superSpeedUpDuration = 5.0f;
    public  float prevSuperSpeedUpDuration = 5.0f;
    public float boostUpSpeed = 10.0f;
    public float frontDetectDistance = 0.5f;

    public float maxForwardSpeed = 15.0f;
    public float maxTurningSpeed = 12f;
    public float maxAngularSpeed = 70.0f;
    public float minAngularSpeed = 20.0f;
    /// <summary>
    /// With the default of -9.81, inAirForce is zero. InitPlayerConfig replaces this from the
    /// character and board attributes.
    /// </summary>
    public float inAirGravAcc = -standardGravAcc;
    public float rollAugularSpeed = 270.0f;
    public float speedUpRatio = 1.5f;

    public float moveSnappyness = 1.0f;
    /// <summary>
    /// A single tweener is shared by every status change. Killing it before a new tween or a direct
    /// assignment keeps two tweens from writing moveSnappyness at once.
    /// </summary>
    private Tweener snappynessTweener;
    public float snappynessTransDuration = 0.5f;
    public float slowDownSnappynessTransDuration = 0.8f;
    public float wrongWaySpeed = 3.0f;

    public float speedDebuffCoefficient = 1.0f;

    public enum Status
    {
        IDLE = 0,
        TURN_LEFT,
        TURN_RIGHT,
        MOVE_FORWARD,
        SLOW_DOWN,
        SPEED_UP,
        WRONG_WAY
    }


    /// <summary>
    /// Because the rider starts in SLOW_DOWN, a first SlowDown call only zeroes the target speed
    /// and starts no tween, so shouldStandStill keeps its default false.
    /// </summary>
    public Status currStatus = Status.SLOW_DOWN;

    private bool shouldSpeedUp;
    /// <summary>
    /// Target speed along transform.forward in units per second. SetSpeed, MoveForward, SlowDown,
    /// WrongWay and Finish write it, and FixedUpdate reads it.
    /// </summary>
    private float currTargetSpeed;
    /// <summary>
    /// Base yaw rate in degrees per second. The turning methods scale it by the input lean ratio.
    /// </summary>
    public float currTargetYAngularSpeed;
    public float currYAngularSpeed;
    public float targetSnappyness;

    /// <summary>
    /// Made true by the SlowDown tween's completion. While the rider is in SLOW_DOWN on the ground,
    /// FixedUpdate then snaps speeds below 1 to zero.
    /// </summary>
    private bool shouldStandStill;
    public bool shouldPinDown;
    public float wrongWaySnappyness = 0.2f;
    public float turnSnappyness = 6.0f;
    public float speedUpWhileTurnSnappyness = 2.0f;
    public float speedUpSnappyness = 2.0f;
    public float moveForwardSnappyness = 1.0f;
    public float slowDownSnappyness = 4.0f;

    public Vector3 underPlayerNormal = Vector3.up;
    public Vector3 underPlayerPoint = Vector3.zero;
    public Vector3 onMountainNormal = Vector3.up;
    public float HeightFromGround
    {
        get
        {
            return heightFromGround;
        }
    }



    /// <summary>
    /// Taken from the tag of the chosen nearest hit, and only while the nose points upward. While
    /// it is true, FixedUpdate skips the slope compensation.
    /// </summary>
    private bool isStandOnJumpPlatform;

    public float velo2FacingLerpSpeed = 10f;
    public bool lerpVelo2Facing;


    public Transform charHead;
    public Transform charMid;
    public Transform charTail;
    /// <summary>
    /// Distance to the nearest ground hit. It stays float.MaxValue when no ray hits anything, so
    /// IsGrounded is false and AjustPosture does nothing.
    /// </summary>
    public float heightFromGround;
    private float rayLength = 2000f;
    /// <summary>
    /// Scratch values for picking the nearest hit. SetUnderNormalAndHeight resets all three at the
    /// start of every call.
    /// </summary>
    private float minDist = float.MaxValue;
    private Vector3 minNormal = Vector3.up;
    private Vector3 minPoint = Vector3.zero;
    private string feitaiTag = "Feitai";



    public bool isOnMountain;


    public float currForwardSpeed;
    public bool ShouldSpeedUp
    {
        get
        {
            return shouldSpeedUp;
        }

        set
        {
            shouldSpeedUp = value;
        }
    }

    public float CurrForwardSpeed
    {
        get
        {
            return currForwardSpeed;
        }
    }

    public float forwardAjustStrength = 1.0f;

    public bool changeVeloDirSwithcer = true;

    public Transform cameraTarget;

    public CharacterContainer charContainer;

    private void Awake()
    {
        // A child named "RollContainer" is expected under this object; Finish and
        // ResetCharacterRotation reset its local pose.
        innerObj = this.transform.Find("RollContainer").gameObject;
        if (!innerObj)
        {
            Debug.LogError("innerObj init faild!");
        }
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled rider does not get the start signal and
        // stays frozen by FixedUpdate.
        GameEventManager.GameStart += GameStart;
    }

    private void OnDisable()
    {
        GameEventManager.GameStart -= GameStart;
    }

    bool isStarted;
    public bool isWrongWay;
    private bool isAi;
    private int racetrackLayerMask;
    private int mountainLayerMask;

    void GameStart()
    {
        isStarted = true;
    }

    // Use this for initialization
    void Start()
    {
        // charContainer can be assigned in the inspector; otherwise it is taken from the same
        // GameObject. It must exist before any later line of Start.
        if (!charContainer)
        {
            charContainer = this.gameObject.GetComponent<CharacterContainer>();
        }

        if (!charContainer.isAi)
        {
            if (!cameraTarget)
            {
                // Only a player needs the camera target; PreJump and KeepJump move it.
                cameraTarget = transform.Find("CameraTargetTarget");
            }

        }

        boardObj = charContainer.boardObj;
        InitPlayerConfig();

        // Layer indices become bit masks for the raycasts. For example, layer 8 gives 1 << 8 =
        // 256.
        racetrackLayerMask = 1 << LayerMask.NameToLayer("Racetrack");
        mountainLayerMask = 1 << LayerMask.NameToLayer("Mountain");
        isAi = charContainer.isAi;
    }

    //手动初始化, 便于重玩
    public void Init()
    {
        // Resets the movement state for a replay. Clearing isStarted makes FixedUpdate hold the
        // velocity at zero until GameStart fires again.
        isStarted = false;
        currTargetSpeed = 0;
        shouldSpeedUp = false;
        currTargetYAngularSpeed = 0;
        currYAngularSpeed = 0;
        snappynessTweener.Kill();
        moveSnappyness = 1.0f;

        heightFromGround = 0;

        underPlayerNormal = Vector3.up;
        underPlayerPoint = Vector3.zero;
    }
    void InitPlayerConfig()
    {
        // The top speed is the character's adjusted attribute plus the board's; for example, 10 +
        // 5 = 15, which gives a maxTurningSpeed of 10.
        maxForwardSpeed = (float)(charContainer.character.AjustedAttr.maxForwardSpeed + charContainer.board.attrs.maxForwardSpeed);
        maxAngularSpeed = 70.0f;
        minAngularSpeed = 0;
        if (charContainer.isAi)
        {
            maxForwardSpeed = charContainer.aiSpeed;
        }
        maxTurningSpeed = maxForwardSpeed*2/3.0f;
        inAirGravAcc = (float)(charContainer.character.AjustedAttr.inAirGravAcc + charContainer.board.attrs.inAirGravAcc);
        rollAugularSpeed = (float)(charContainer.character.AjustedAttr.skillingSpeed + charContainer.board.attrs.skillingSpeed);
        // Extra acceleration beyond normal gravity. An inAirGravAcc of -15 gives (-15 + 9.81) =
        // -5.19 upward, so the rider falls faster in the air.
        inAirForce = (inAirGravAcc + standardGravAcc) * Vector3.up;
    }



    Vector3 inAirForce;

    Vector3 veloCompensate; //按角度施加受坡度影响的重力沿板子正方向的分量
    /// <summary>
    /// Scratch vectors that FixedUpdate and Finish reuse on every step.
    /// </summary>
    Vector3 targetVelocity;
    Vector3 deltaVelocity;

    private void FixedUpdate()
    {

        // Before the race starts, velocity is zeroed on every physics step, so gravity and pushes
        // cannot move the rider.
        if (!isStarted)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            return;
        }


        // Ground sampling runs first, because AjustPosture, the state machine and IsGrounded all
        // read heightFromGround and underPlayerNormal from it.
        SetUnderNormalAndHeight();
        if (charContainer.CurrMainState != CharacterContainer.MainState.None)
        {
            AjustPosture();
        }
        charContainer.charMachine.Update();

        if (isWrongWay)
        {
            WrongWay();
        }
        // The magnitude of the projection, so this is non-negative even when the rider moves
        // backward.
        currForwardSpeed = Vector3.Project(GetComponent<Rigidbody>().velocity, transform.forward).magnitude;

        if (charContainer.CurrMainState == CharacterContainer.MainState.OnGround && !charContainer.IsFinished)
        {
            // Hard stop after a completed slow-down. Once the speed is under 1 (a squared
            // magnitude below 1), velocity is zeroed and the ground forces for this step are
            // skipped.
            if (currStatus == Status.SLOW_DOWN)
            {
                if (shouldStandStill)
                {
                    if (GetComponent<Rigidbody>().velocity.sqrMagnitude < 1.0f)
                    {
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                        return;
                    }

                }
            }

            // Example: a target speed of 15 with a debuff of 0.8 gives 12 along forward.
            targetVelocity = transform.forward * currTargetSpeed * speedDebuffCoefficient;

            // The ordinary speed-up multiplier applies only without super speed. For example, a
            // target of 12 becomes 18 at a ratio of 1.5.
            if ((!shouldSuperSpeedUp) && shouldSpeedUp)
            {
                targetVelocity *= speedUpRatio;
            }

            if (shouldSuperSpeedUp)
            {
                // Super speed and boost add a fixed amount along the target direction. A zero
                // target normalizes to zero, so they add nothing while the target speed is 0.
                targetVelocity += superSpeedUpSpeed * targetVelocity.normalized;
            }

            if (shouldBoost)
            {
                targetVelocity += boostUpSpeed * targetVelocity.normalized;
            }

            // Slope compensation is skipped while slowing down or while standing on a tagged
            // platform.
            if (currStatus != Status.SLOW_DOWN && !isStandOnJumpPlatform)
            {
                //受坡度影响的重力沿板子正方向的分量
                if (isOnMountain)
                {
                    // Gravity's component along the slope. A 30° slope gives sin(30°) * 9.81 =
                    // 4.905 along forward.
                    veloCompensate = Mathf.Sin(Vector3.Angle(onMountainNormal, Vector3.up) * Mathf.Deg2Rad) * standardGravAcc * transform.forward;
                }
                else
                {
                    veloCompensate = Mathf.Sin(Vector3.Angle(underPlayerNormal, Vector3.up) * Mathf.Deg2Rad) * standardGravAcc * transform.forward;
                }

                // The compensation is added while the rider is level or descending and subtracted
                // while its velocity points upward.
                if (GetComponent<Rigidbody>().velocity.y <= 0)
                {
                    veloCompensate = veloCompensate;
                }
                else
                {
                    veloCompensate = -veloCompensate;
                }
                targetVelocity += veloCompensate;
            }

            // The change needed to reach the target this step. It is limited to 3 per step unless
            // super speed or boost is active; for example, a delta of (6,0,8), with magnitude 10,
            // becomes (1.8,0,2.4).
            deltaVelocity = targetVelocity - GetComponent<Rigidbody>().velocity;

            if (deltaVelocity.sqrMagnitude > 3.0f * 3.0f)
            {
                if (!shouldSuperSpeedUp && !shouldBoost)
                {
                    deltaVelocity = 3 * deltaVelocity.normalized;
                }
            }

            // moveSnappyness scales the change. At 2, the limited change of 3 becomes 6 per step.
            deltaVelocity *= moveSnappyness;
            GetComponent<Rigidbody>().AddForce(deltaVelocity, ForceMode.VelocityChange);

            // Added on every grounded step until KeepJump clears the flag, which is about two
            // steps at a 0.02 s fixed step with the default jumpDuration.
            if (shouldAddJumpForce)
            {
                GetComponent<Rigidbody>().AddForce(jumpAcc, jumpMode);
            }

            // Runs last, so the forces added above are realigned horizontally to the board's
            // facing.
            MakeVeloAlongFacingHorizontally();
        }
        else if (charContainer.CurrMainState == CharacterContainer.MainState.InAir)
        {
            // In the air, the speed-up flag is dropped and only the extra gravity acts, on top of
            // the rigidbody's own gravity.
            shouldSpeedUp = false;
            // inAirForce is (inAirGravAcc + 9.81) up, applied as an acceleration. With inAirGravAcc
            // at -9.81 it is zero and only normal gravity acts.
            GetComponent<Rigidbody>().AddForce(inAirForce, ForceMode.Acceleration);
        }
        else
        {
            shouldSpeedUp = false;
        }

        // Pressing the rider onto its surface adds 1 unit per step along local down, in any main
        // state.
        if (shouldPinDown)
        {
            GetComponent<Rigidbody>().AddForce(-transform.up, ForceMode.VelocityChange);
        }
    }

    //使速度沿水平面在单板朝向上的分量
    private void MakeVeloAlongFacingHorizontally()
    {
        // The velocity is turned about world up by the angle Math3d.AngleAroundAxis gives between
        // it and forward. With lerp on, only the fraction Time.deltaTime * velo2FacingLerpSpeed is
        // applied, for example 0.02 * 10 = 0.2 of the angle.
        float angle = Math3d.AngleAroundAxis(GetComponent<Rigidbody>().velocity, transform.forward, Vector3.up);
        if (lerpVelo2Facing)
        {
            angle = Mathf.LerpAngle(0, angle, Time.deltaTime * velo2FacingLerpSpeed);
        }
        GetComponent<Rigidbody>().velocity = Quaternion.Euler(0, angle, 0) * GetComponent<Rigidbody>().velocity;
    }

    #region 设置方向和高度
    Vector3 ptHead, ptMid, ptTail;
    RaycastHit alongCharDownHeadHit, alongCharDownTailHit;
    RaycastHit alongWorldDownHeadHit, alongWorldDownTailHit;
    bool isCast;
    private void SetUnderNormalAndHeight()
    {
        // Casts up to four racetrack rays (head and tail, world-down and body-down) and keeps the
        // nearest hit's distance, normal and point.
        ptHead = charHead.position;
        ptMid = charMid.position;
        ptTail = charTail.position;

        minDist = float.MaxValue;
        minNormal = Vector3.up;
        minPoint = Vector3.zero;

        isCast = false;

        //AI或者极差性能情况下只使用世界射线
        if (isAi || PerformManager.IsWorstPerform())
        {
            // The single-ray path casts only the tail ray straight down, so the normal and height
            // come from that one hit.
            if (Physics.Raycast(ptTail, Vector3.down, out alongWorldDownTailHit, rayLength, racetrackLayerMask))
            {
                isCast = true;
                dist = Vector3.Distance(ptTail, alongWorldDownTailHit.point);
                if (dist < minDist)
                {
                    minDist = dist;
                    minNormal = alongWorldDownTailHit.normal;
                    minPoint = alongWorldDownTailHit.point;
                    // The platform flag is updated only when the nose points upward. Otherwise it
                    // keeps its previous value.
                    if (transform.forward.y > 0)
                    {
                        isStandOnJumpPlatform = alongWorldDownTailHit.transform.CompareTag(feitaiTag);
                    }
                }
            }

            underPlayerPoint = minPoint;
            underPlayerNormal = minNormal;
            heightFromGround = minDist;
            return;
        }

        //World strong
        if (Physics.Raycast(ptHead, Vector3.down, out alongWorldDownHeadHit, rayLength, racetrackLayerMask))
        {
            isCast = true;
            dist = Vector3.Distance(ptHead, alongWorldDownHeadHit.point);
            if (dist < minDist)
            {
                minDist = dist;
                minNormal = alongWorldDownHeadHit.normal;
                minPoint = alongWorldDownHeadHit.point;
                if (transform.forward.y > 0)
                {
                    isStandOnJumpPlatform = alongWorldDownHeadHit.transform.CompareTag(feitaiTag);
                }
            }
        }

        // The world-down tail ray replaces the head result only when it is strictly nearer.
        if (Physics.Raycast(ptTail, Vector3.down, out alongWorldDownTailHit, rayLength, racetrackLayerMask))
        {
            isCast = true;
            dist = Vector3.Distance(ptTail, alongWorldDownTailHit.point);
            if (dist < minDist)
            {
                minDist = dist;
                minNormal = alongWorldDownTailHit.normal;
                minPoint = alongWorldDownTailHit.point;
                if (transform.forward.y > 0)
                {
                    isStandOnJumpPlatform = alongWorldDownTailHit.transform.CompareTag(feitaiTag);
                }
            }
        }


        //Char strong
        if (Physics.Raycast(ptHead, -transform.up, out alongCharDownHeadHit, rayLength, racetrackLayerMask))
        {
            // The body-down rays follow the board's tilt, so on banked or steep track they can
            // land nearer than the world-down rays.
            isCast = true;
            dist = Vector3.Distance(ptHead, alongCharDownHeadHit.point);
            if (dist < minDist)
            {
                minDist = dist;
                minNormal = alongCharDownHeadHit.normal;
                minPoint = alongCharDownHeadHit.point;
                if (transform.forward.y > 0)
                {
                    isStandOnJumpPlatform = alongCharDownHeadHit.transform.CompareTag(feitaiTag);
                }
            }
        }

        if (Physics.Raycast(ptTail, -transform.up, out alongCharDownTailHit, rayLength, racetrackLayerMask))
        {
            isCast = true;
            dist = Vector3.Distance(ptTail, alongCharDownTailHit.point);
            // The char-down tail hit wins when it is the nearest, or within 0.2 of the best so far
            // even if it is slightly farther. This lets the tail ray settle the normal when the
            // rays roughly agree.
            if (dist < minDist || Mathf.Abs(dist - minDist) < 0.2f)
            {
                minDist = dist;
                minNormal = alongCharDownTailHit.normal;
                minPoint = alongCharDownTailHit.point;
                if (transform.forward.y > 0)
                {
                    isStandOnJumpPlatform = alongCharDownTailHit.transform.CompareTag(feitaiTag);
                }
            }
        }

        underPlayerPoint = minPoint;
        underPlayerNormal = minNormal;

        // The mountain layer is tried only when no racetrack ray hit. onMountainNormal keeps its
        // last value if this ray also misses, and heightFromGround then stays float.MaxValue.
        isOnMountain = false;
        if (!isCast)
        {
            if (Physics.Raycast(ptHead, Vector3.down, out mountainHit, rayLength, mountainLayerMask))
            {
                isOnMountain = true;
                onMountainNormal = mountainHit.normal;
                minDist = Vector3.Distance(ptHead, mountainHit.point);
            }
        }
        heightFromGround = minDist;
    }
    #endregion


    float dist;
    RaycastHit mountainHit;
    Quaternion toQuat;

    public void AjustPosture()
    {
        // The body is only tilted to the ground near the surface, and only while moving.
        if (heightFromGround < CommonContainer.Constants.minAjustPostureHeight)
        {
            if (GetComponent<Rigidbody>().velocity.magnitude > 0)
            {
                // This rotation turns the body's up onto the ground normal. The Slerp covers the
                // fraction Time.deltaTime * ajustPosRatio of it, for example 0.02 * 10 = 0.2 per
                // step.
                toQuat = Quaternion.FromToRotation(transform.up, underPlayerNormal) * transform.rotation;
                transform.rotation = Quaternion.Slerp(transform.rotation, toQuat, Time.deltaTime * ajustPosRatio);
            }
        }
    }

    /// <summary>
    /// Called on every FixedUpdate while isWrongWay is set. The target speed is rewritten each
    /// time, but the snappyness tween starts only on entering WRONG_WAY.
    /// </summary>
    private void WrongWay()
    {
        currTargetSpeed = wrongWaySpeed;
        if (currStatus != Status.WRONG_WAY)
        {
            snappynessTweener.Kill();
            snappynessTweener = DOTween.To(() => moveSnappyness, x => moveSnappyness = x, wrongWaySnappyness, snappynessTransDuration);
            currStatus = Status.WRONG_WAY;
        }
    }

    /// <summary>
    /// The target speed drops to zero at once, while snappyness eases toward slowDownSnappyness
    /// over slowDownSnappynessTransDuration.
    /// </summary>
    public void SlowDown()
    {
        currTargetSpeed = 0;
        if (currStatus != Status.SLOW_DOWN)
        {
            shouldStandStill = false;
            // shouldStandStill becomes true only once this tween completes. Leaving slow-down
            // sooner kills the tween and keeps it false, so FixedUpdate will not hard-stop the
            // rider.
            snappynessTweener.Kill();
            snappynessTweener = DOTween.To(() => moveSnappyness, x => moveSnappyness = x, slowDownSnappyness,
                slowDownSnappynessTransDuration).OnComplete(() => { shouldStandStill = true; });
            currStatus = Status.SLOW_DOWN;
        }
    }

    public void Finish()
    {
        // The roll container is straightened first, so the rider's pose is reset even when the
        // early return below is taken.
        innerObj.transform.localRotation = CommonContainer.Constants.InnerObjInitialRotation;

        // A nearly stopped rider (a squared speed below 1) is stopped outright.
        if (GetComponent<Rigidbody>().velocity.sqrMagnitude < 1.0f)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            return;
        }

        snappynessTweener.Kill();
        moveSnappyness = slowDownSnappyness;

        // A rider more than 0.5 above the ground gets a downward velocity change of 5.
        if (heightFromGround > 0.5f)
        {
            GetComponent<Rigidbody>().AddForce(Vector3.down * 5.0f, ForceMode.VelocityChange);
        }

        currTargetSpeed = 0;
        targetVelocity = transform.forward * currTargetSpeed;

        deltaVelocity = targetVelocity - GetComponent<Rigidbody>().velocity;

        // The change toward zero velocity is limited to 7 once its magnitude exceeds about 7.07
        // (the square root of 50), then scaled by slowDownSnappyness.
        if (deltaVelocity.sqrMagnitude > 50.0f)
        {
            deltaVelocity = 7 * deltaVelocity.normalized;
        }

        deltaVelocity *= moveSnappyness;
        GetComponent<Rigidbody>().AddForce(deltaVelocity, ForceMode.VelocityChange);
    }

    public void JustStop()
    {
    }

    internal void Idle()
    {
        // Idle resets the yaw rate and sets snappyness back to 1 at once, without a tween.
        currStatus = Status.IDLE;
        currYAngularSpeed = 0;
        snappynessTweener.Kill();
        moveSnappyness = 1.0f;
    }

    void CorrectFacingDir()
    {
        //AI不走这个校正
        if (isAi)
        {
            return;
        }

        // The angle between world down and the board's down is its tilt from upright. Past 60°,
        // the rotation is turned toward the velocity. Otherwise the velocity's direction is pulled
        // toward forward while its magnitude is kept, and only when they differ by more than 0.5°.
        if (Vector3.Angle(Vector3.down, -transform.up) > 60f)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(GetComponent<Rigidbody>().velocity), Time.deltaTime * forwardAjustStrength);
        }
        else
        {
            if (GetComponent<Rigidbody>().velocity.magnitude > 0f)
            {
                if (Vector3.Angle(transform.forward, GetComponent<Rigidbody>().velocity) > 0.5f)
                {
                    GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, GetComponent<Rigidbody>().velocity.magnitude * transform.forward, Time.deltaTime * forwardAjustStrength);
                }
            }

        }
    }

    internal void MoveForward()
    {
        // The target becomes maxForwardSpeed on every call, while snappyness is set only when the
        // status changes, and then at once, without a tween.
        currYAngularSpeed = 0;
        currTargetSpeed = maxForwardSpeed;
        if (currStatus != Status.MOVE_FORWARD)
        {
            snappynessTweener.Kill();
            moveSnappyness = moveForwardSnappyness;
            currStatus = Status.MOVE_FORWARD;
        }
        CorrectFacingDir();
    }

    internal void SpeedUp()
    {
        // SpeedUp leaves currTargetSpeed as it was; only snappyness is tweened toward
        // speedUpSnappyness.
        currYAngularSpeed = 0;

        if (currStatus != Status.SPEED_UP)
        {
            snappynessTweener.Kill();
            snappynessTweener = DOTween.To(() => moveSnappyness, x => moveSnappyness = x, speedUpSnappyness, snappynessTransDuration);
            currStatus = Status.SPEED_UP;
        }
        CorrectFacingDir();
    }
    public float leanRatio;
    public float tmpYAS;
    internal void TurningLeft()
    {
        // Turning is ignored while the animation controller's cancelingSlowDown flag is set.
        if (charContainer.charAnimCtrl.cancelingSlowDown)
        {
            return; //撤力之前不能转弯
        }
        leanRatio = charContainer.inputCtrl.leanRatio;
        // Example: a target of 80 at a lean of 0.5 gives 40, which the clamp to [25, 35] limits to
        // 35.
        tmpYAS = currTargetYAngularSpeed * leanRatio;
        tmpYAS = Mathf.Clamp(tmpYAS, turnAngularSpeedMin * leanRatio, turnAngularSpeedMax * leanRatio);
        currYAngularSpeed = tmpYAS;

        // A left turn is a negative yaw about the board's up, pivoting on the tail point.
        transform.RotateAround(charTail.position, transform.up, -currYAngularSpeed * Time.deltaTime);

        snappynessTweener.Kill();
        // Snappyness rises linearly with the lean. With the default turnSnappyness of 6, a lean of
        // 0.5 gives 1 + 5 * 0.5 = 3.5.
        moveSnappyness = 1f + (turnSnappyness - 1f) * leanRatio;

        currStatus = Status.TURN_LEFT;
    }

    /// <summary>
    /// Yaw-rate bounds in degrees per second at full lean. Both turning methods scale them by the
    /// lean ratio before clamping.
    /// </summary>
    public float turnAngularSpeedMax = 70;
    public float turnAngularSpeedMin = 50;

    private float collideTime;
    private Vector3 collideVelo = Vector3.zero;
    internal void TurningRight()
    {
        if (charContainer.charAnimCtrl.cancelingSlowDown)
        {
            return; //撤力之前不能转弯
        }
        leanRatio = charContainer.inputCtrl.leanRatio;
        tmpYAS = currTargetYAngularSpeed * leanRatio;
        tmpYAS = Mathf.Clamp(tmpYAS, turnAngularSpeedMin * leanRatio, turnAngularSpeedMax * leanRatio);
        currYAngularSpeed = tmpYAS;
        // Mirrors TurningLeft with a positive yaw.
        transform.RotateAround(this.charTail.transform.position, transform.up, currYAngularSpeed * Time.deltaTime);
        snappynessTweener.Kill();
        moveSnappyness = 1f + (turnSnappyness - 1f) * leanRatio;
        currStatus = Status.TURN_RIGHT;
    }

    #region 跳

    public void PreJump()
    {
        // Raises the camera target to a local height of 0.4 over 0.5 s before the jump animation.
        cameraTarget.DOLocalMoveY(0.4f, 0.5f);
        charContainer.charAnimCtrl.PreJump();
    }

    public void Jump()
    {
        // canJump stays false for jumpDuration + jumpInterval, which is 1.04 s with the defaults,
        // so repeated calls in that time are ignored.
        if (!canJump) return;

        canJump = false;
        shouldAddJumpForce = true;
        charContainer.charAnimCtrl.Jump();
        StartCoroutine(KeepJump());
    }

    IEnumerator KeepJump()
    {
        cameraTarget.DOLocalMoveY(0.7f, 0.5f);
        // The jump force is applied during this first wait. The second wait is the cooldown before
        // another jump is allowed.
        yield return new WaitForSeconds(jumpDuration);
        shouldAddJumpForce = false;

        yield return new WaitForSeconds(jumpInterval);
        canJump = true;
    }
    #endregion
    internal bool IsGrounded()
    {
        // Grounded means lower than the configured threshold. When no ray hits, the height is
        // float.MaxValue, so this returns false.
        return heightFromGround < CommonContainer.Constants.ground2AirHeight;
    }

    internal void SetSpeed(float moveSpeed, float angularSpeed)
    {
        // Stores only the targets; FixedUpdate and the turning methods apply them later.
        currTargetSpeed = moveSpeed;
        currTargetYAngularSpeed = angularSpeed;
    }

    internal void ResetCharacterRotation(float seconds)
    {
        if (!innerObj)
        {
            return;
        }

        if (innerObj)
        {
            // Puts the roll container back to its configured local rotation and position.
            innerObj.transform.localRotation = CommonContainer.Constants.InnerObjInitialRotation;
            innerObj.transform.localPosition = CommonContainer.Constants.InnerObjInitialPosition;
        }
    }

    internal bool KeepHorizInAir(float seconds)
    {
        // Returns true right away when the rider is falling and already within the posture height,
        // since AjustPosture takes over there.
        if (GetComponent<Rigidbody>().velocity.y < 0 && heightFromGround < CommonContainer.Constants.minAjustPostureHeight)
        {
            return true;
        }

        Quaternion toQuat = transform.rotation;
        if (GetComponent<Rigidbody>().velocity.magnitude > 0)
        {
            toQuat = Quaternion.FromToRotation(transform.up, Vector3.up) * transform.rotation;
        }
        // The rotation eases toward world-up at the fraction Time.deltaTime * 3 per call, about
        // 0.06 at 0.02 s, and reports success within 2°.
        transform.rotation = Quaternion.Slerp(transform.rotation, toQuat, Time.deltaTime * 3);
        return Quaternion.Angle(transform.rotation, toQuat) < 2;
    }

    public void OnSuperSpeedUp()
    {
        snappynessTweener.Kill();
        // Snappyness jumps straight to 2. The duration comes from the score controller and is
        // stored before the coroutine starts.
        moveSnappyness = 2.0f;
        shouldSuperSpeedUp = true;


        superSpeedUpStartTime = Time.time;
        superSpeedUpDuration = charContainer.scoreCtrl.CalcSuperSpeedUpTime();
        StartCoroutine(SuperSpeedUpOver());
        prevSuperSpeedUpDuration = superSpeedUpDuration;

    }

    IEnumerator SuperSpeedUpOver()
    {
        // Example: a start at t=0 and again at t=3, both 5 s long. The first coroutine wakes at
        // t=5, sees 5 - 3 = 2 < 5 and leaves the flag on, and the second ends it at t=8.
        yield return new WaitForSeconds(superSpeedUpDuration);

        if (Time.time - superSpeedUpStartTime >= superSpeedUpDuration)
        {
            shouldSuperSpeedUp = false;
        }
    }

}
