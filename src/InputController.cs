/*
 * Turns a human player's joystick or device tilt, or an AI's supplied angle, into steering for one
 * character. Each FixedUpdate a human's stick is converted to an angle (0 = up, positive = left),
 * used to set accelerate/brake flags, and then either used directly or replaced by a tilt-derived
 * angle. SetInputStatus sorts the angle into forward, left, right or slow-down bands, reads target
 * speed and turn rate from two curves built in ResetCurves, hands them to charCtrl.SetSpeed, and
 * updates a smoothed lean ratio. Game events show and hide the joystick, and the energy sprite's
 * callback can trigger a super speed-up.
 */
using UnityEngine;
using DG.Tweening;

public class InputController : MonoBehaviour
{

    // 缓动函数
    public Ease ease;
    // 缓动花费的时间
    public float duration;

    /// <summary>
    /// The two enums share their members; the in-air branch of SetInputStatus writes
    /// InAirInputting, and the other branches write OnGroundInputting.
    /// </summary>
    public enum OnGroundInputting
    {
        Left,
        Right,
        None,
        SlowDown,
        Moveforward
    }

    public enum InAirInputting
    {
        Left,
        Right,
        None,
        SlowDown,
        Moveforward
    }

    public enum InputMode
    {
        Joystick,
        Gyroscope
    }
    private Rect joysticRect;
    private Rect skillBtnRect;

    [SerializeField]
    private NGUIJoystick myJoystick;
    [SerializeField]
    private AnimationCurve angularSpeedCurve;
    [SerializeField]
    private AnimationCurve speedUpSpeedCurve;
    [SerializeField]
    private AnimationCurve xAngularSpeedCurve;
    [SerializeField]
    private AnimationCurve yAngularSpeedCurve;
    /// <summary>
    /// Both flags are recomputed from joystickAngle each FixedUpdate for a human player, and the
    /// tilt path reads them to choose its mapping.
    /// </summary>
    public bool speedUpPressing;
    private bool slowDownPressing;

    private InputMode inputMode;

    #region 陀螺仪处理
    /// <summary>
    /// Recomputed in each GetAcceleration call; with the defaults it is (1/60)/1, so the filtered
    /// tilt moves about 1.7% of the way toward each new reading.
    /// </summary>
    private float LowPassFilterFactor;
    private Vector3 lowPassValue = Vector3.zero;
    public float AccelerometerUpdateInterval = 1.0f / 60.0f;
    public float LowPassKernelWidthInSeconds = 1.0f;
    /// <summary>
    /// Added to the raw tilt x before clamping.
    /// </summary>
    private float compensate = 0f;
    #endregion

    /// <summary>
    /// Tilt inside ±minYaw counts as level, and tilt beyond ±maxYaw is clamped, so the mapped angle
    /// is largest at maxYaw.
    /// </summary>
    public float minYaw = 0.1f;
    public float maxYaw = 1f;
    /// <summary>
    /// Degrees in (-180, 180], where 0 is stick up, 90 is left and -90 is right, or the
    /// JoystickNoneAngle value while the stick is inside its dead zone.
    /// </summary>
    public float joystickAngle = 0f;
    public UIWidget blankArea;
    public CharacterContainer charContainer;

    private OnGroundInputting currOnGroundInputting = OnGroundInputting.None;
    private InAirInputting currInAirInputting = InAirInputting.None;
    public OnGroundInputting CurrOnGroundInputting
    {
        get { return currOnGroundInputting; }
        set { currOnGroundInputting = value; }
    }
    public InAirInputting CurrInAirInputting
    {
        get { return currInAirInputting; }
        set { currInAirInputting = value; }
    }

    /// <summary>
    /// Copied from charCtrl in Start and used only to build the curves, so later changes do not
    /// reshape them.
    /// </summary>
    private float maxForwardSpeed;
    private float maxAngularSpeed;
    public float maxSpeedUpAngle;
    public float maxSpeedUpWhileTurningAngle;
    public float maxTurningAngle;
    public bool SpeedUpPressing
    {
        get { return speedUpPressing; }
    }

    #region Debug
    public UILabel angleLabel;
    public UILabel leanRatioLabel;
    #endregion

    private EnergySpriteManager energyUse;


    /// <summary>
    /// 長按加速功能
    /// </summary>
    private bool glideUpPressing;
    public bool GlideUpPressing
    {
        get { return glideUpPressing; }
        set { glideUpPressing = value; }
    }



    /// <summary>
    /// 傾斜角度的Lerp插植
    /// </summary>
    public float leanRatio;
    /// <summary>
    /// targetLeanRatio is at most 1, and leanRatio eases toward it; both hold only the size of the
    /// lean, with no left or right sign.
    /// </summary>
    public float targetLeanRatio;
    private float maxLeanAngle = 90f;
    public float leanRatioLerpT = 0.5f;

    private float joyPositionX;
    private float joyPositionY;

    private float targetAngularSpeed;
    private float targetMoveSpeed;

    #region 初始化
    /// <summary>
    /// Awake runs before this component's OnEnable, which is why charContainer is already set when
    /// OnEnable checks isAi.
    /// </summary>
    void Awake()
    {
        if (!myJoystick)
        {
            myJoystick = ((UIRoot)Object.FindObjectOfType(typeof(UIRoot))).transform.Find("InputUIContainer/NguiJoystick").GetComponent<NGUIJoystick>();
        }
        maxSpeedUpAngle = ConfigManager.joystickConfig.maxSpeedUpAngle;
        maxSpeedUpWhileTurningAngle = ConfigManager.joystickConfig.maxSpeedUpWhileTurningAngle;
        maxTurningAngle = ConfigManager.joystickConfig.maxTurningAngle;
        charContainer = GetComponent<CharacterContainer>();

        if (!charContainer.isAi)
        {
            // A human's joystick stays hidden until the GameStart event calls OnEnableInputting.
            OnDisableInputting();
        }
    }
    #endregion

    #region 触摸处理
    void Start()
    {
        charContainer = this.gameObject.GetComponent<CharacterContainer>();
        // These must be read before ResetCurves, because the curve keys are built from them and
        // from the config angles loaded in Awake.
        maxForwardSpeed = charContainer.charCtrl.maxForwardSpeed;
        maxAngularSpeed = charContainer.charCtrl.maxAngularSpeed;
        if (!charContainer.isAi)
        {
            if (myJoystick == null)
            {
                Debug.LogError("No Joystick Found!");
            }

            if (GameData.Instance.settingData.isStick)
            {
                SetInputMode(InputMode.Joystick);
            }
            else
            {
                // Seeding the filter with the current reading keeps GetAcceleration from starting
                // at zero and sliding slowly toward the real tilt.
                lowPassValue = Input.acceleration;
                Input.gyro.enabled = true;
                SetInputMode(InputMode.Gyroscope);
            }
        }

        // Replaces whatever curves were serialized in the inspector.
        ResetCurves();

    }


    void OnEnable()
    {
        // The same handlers are removed in OnDisable; both sides must stay in step, or a disabled
        // object would keep receiving events.
        GameEventManager.GameOpenningStart += this.OnDisableInputting;
        GameEventManager.GameStart += this.OnEnableInputting;

        GameEventManager.LevelFinished += this.OnDisableInputting;
        Input.gyro.enabled = true;
        if (!charContainer.isAi)
        {
            Transform energy = UIController.Instance.transform.Find("TopPanel/sptEnergy");
            if (energy)
            {
                energyUse = energy.GetComponent<EnergySpriteManager>();
                // Tapping the energy sprite now routes to OnUseEnergy; OnDisable clears the
                // callback again.
                energyUse.energyUseCallback = OnUseEnergy;
            }
        }
    }



    void OnDisable()
    {
        GameEventManager.GameOpenningStart -= this.OnDisableInputting;
        GameEventManager.GameStart -= this.OnEnableInputting;

        GameEventManager.LevelFinished -= this.OnDisableInputting;
        if (!charContainer.isAi && energyUse)
        {
            energyUse.energyUseCallback = null;
        }
    }

    private void OnUseEnergy()
    {
        // Energy is spent only when it is full enough and the character is on the ground; in the
        // air the tap does nothing.
        if (charContainer.scoreCtrl.EnergyEnough() &&
               charContainer.CurrMainState == CharacterContainer.MainState.OnGround)
        {
            charContainer.charCtrl.OnSuperSpeedUp();
            charContainer.scoreCtrl.ResetEnergy();
        }
    }

    /// <summary>
    /// 双击进行加速
    /// </summary>
    private void OnDoubleClick()
    {
        if (charContainer.scoreCtrl.EnergyEnough() &&
            charContainer.CurrMainState == CharacterContainer.MainState.OnGround)
        {
            charContainer.charCtrl.OnSuperSpeedUp();
            charContainer.scoreCtrl.ResetEnergy();
        }
    }

    /// <summary>
    /// 移动控制
    /// </summary>
    public void OnEnableInputting()
    {
        if (!charContainer.isAi)
        {
            myJoystick.gameObject.SetActiveRecursively(true);
        }
    }

    public void OnDisableInputting()
    {
        if (!charContainer.isAi)
        {
            myJoystick.gameObject.SetActiveRecursively(false);
        }
    }
    #endregion

    #region 最大转向角度对应的速度和角速度的关系 和 不同摇杆幅度下的速度和加速度关系
    private void ResetCurves()
    {
        //不同摇杆幅度下的速度和加速度关系
        Keyframe[] keys = new Keyframe[]{
            new Keyframe(0, maxForwardSpeed),
            new Keyframe(maxSpeedUpAngle, maxForwardSpeed),
            new Keyframe(maxSpeedUpWhileTurningAngle, maxForwardSpeed*2/3),
            new Keyframe(maxTurningAngle, 0),
            new Keyframe(maxTurningAngle, 0),
            new Keyframe(180, 0)
        };

        speedUpSpeedCurve = new AnimationCurve(keys);

        // The turn rate is 0 near straight ahead up to 10°, peaks at maxAngularSpeed at 50°, and
        // returns to 0 from maxTurningAngle on, so hard braking angles do not steer.
        Keyframe keyframe = new Keyframe(10, 0);
        keyframe.inTangent = 0f;
        keyframe.outTangent = 1f;
        angularSpeedCurve = new AnimationCurve(new Keyframe[]{
            new Keyframe(0, 0),
            keyframe,
            new Keyframe(50, maxAngularSpeed),
            new Keyframe(maxTurningAngle, 0),
            new Keyframe(180, 0)
        });


    }
    #endregion

    private void FixedUpdate()
    {
        // Only a human's input is read here; an AI's angle arrives through AiInput.
        if (!charContainer.isAi)
        {
            //计算摇杆方向和垂直向上方向的夹角
            CalcJoystickAngle(myJoystick.JoystickAxis);
            // This must follow CalcJoystickAngle, because the flags are derived from the angle it
            // has just written.
            UpdateSpeedUpPressingAndSlowDownPressing();

            switch (inputMode)
            {
                case InputMode.Joystick:
                    JoystickInputting();
                    return;
                case InputMode.Gyroscope:
                    GyroscopeInputting();
                    return;
                default:
                    return;
            }
        }
    }
    public void SetInputMode(InputMode mode)
    {
        if (!charContainer.isAi)
        {
            inputMode = mode;
        }
    }


    #region 输入处理
    private Vector3 GetAcceleration()
    {
        // A one-pole low-pass: each call blends a fixed fraction of the new accelerometer reading
        // into the running value, smoothing out hand jitter.
        LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
        lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);

        return lowPassValue;
    }


    //计算摇杆方向和垂直向上方向的夹角
    private void CalcJoystickAngle(Vector2 JoystickAxis)
    {
        joyPositionX = JoystickAxis.x;
        joyPositionY = JoystickAxis.y;
        Vector2 v = new Vector2(joyPositionX, joyPositionY);
        // Stick deflection under 0.3 counts as no input.
        if (v.magnitude < 0.3f)
        {
            joystickAngle = CommonContainer.Constants.JoystickNoneAngle;
        }
        else
        {
            // Example: stick right (1, 0) gives 0 - 90 = -90; stick down (0, -1) gives -180, which
            // the next line wraps to 180.
            joystickAngle = Mathf.Rad2Deg * Mathf.Atan2(v.y, v.x) - 90;
            //转换到正北为0度
            joystickAngle = joystickAngle <= -180 ? joystickAngle + 360 : joystickAngle;
        }
        charContainer.skillCtrl.JoystickAngle = joystickAngle;
    }

    private void UpdateSpeedUpPressingAndSlowDownPressing()
    {
        //ai任何时候都是一直加速
        if (charContainer.isAi)
        {
            speedUpPressing = true;
            return;
        }
        //加速
        if (joystickAngle >= (-maxSpeedUpWhileTurningAngle) && joystickAngle <= (maxSpeedUpWhileTurningAngle))
        {
            // Example with bands 60 and 120: angle 30 accelerates, -150 brakes, and 90 clears both
            // flags.
            speedUpPressing = true;
            slowDownPressing = false;
        }
        else if ((joystickAngle <= (-maxTurningAngle) && (joystickAngle >= (-180))) || (joystickAngle >= (maxTurningAngle) && (joystickAngle <= (180))))
        {
            slowDownPressing = true;
            speedUpPressing = false;
        }
        else
        {
            speedUpPressing = false;
            slowDownPressing = false;
        }
    }


    //陀螺仪输入处理
    private void GyroscopeInputting()
    {
        // In tilt mode the stick still decides between braking and accelerating, and the tilt only
        // steers.
        float angle = 0;
        if (slowDownPressing)
        {
            // 179 lands in the slow-down band whenever maxTurningAngle is at most 179.
            angle = 179;
        }
        else if (speedUpPressing)
        {
            // Example with minYaw 0.1, maxYaw 1 and angles 20/60: yaw -0.55 gives 0.45/0.9 = 0.5,
            // then 0.5 × 40 + 20 - 1 = 39, a left turn.
            float yaw = (GetAcceleration().x + compensate);
            yaw = (yaw <= maxYaw) ? yaw : maxYaw;
            yaw = (yaw >= (-maxYaw)) ? yaw : (-maxYaw);
            if (yaw < (-minYaw))
            {
                angle = ((Mathf.Abs(yaw) - minYaw) / (maxYaw - minYaw) * (maxSpeedUpWhileTurningAngle - maxSpeedUpAngle) + maxSpeedUpAngle) - 1;
            }
            else if (yaw > minYaw)
            {
                angle = -((Mathf.Abs(yaw) - minYaw) / (maxYaw - minYaw) * (maxSpeedUpWhileTurningAngle - maxSpeedUpAngle) + maxSpeedUpAngle - 1);
            }
            else
            {
                // A level device while accelerating gives 1°, which sorts as moving forward.
                angle = 1;
            }
        }
        else
        {
            // A brake left over from the stick ends once the stick leaves the brake band, and the
            // tilt steers again.
            if (currOnGroundInputting == InputController.OnGroundInputting.SlowDown)
            {
                currOnGroundInputting = OnGroundInputting.None;
            }
            float yaw = (GetAcceleration().x + compensate);
            yaw = (yaw <= maxYaw) ? yaw : maxYaw;
            yaw = (yaw >= (-maxYaw)) ? yaw : (-maxYaw);
            // A level device with no accelerating clears everything and returns without calling
            // SetInputStatus, so no new speed target is sent this tick.
            if (yaw >= (-minYaw) && yaw <= (minYaw))
            {
                speedUpPressing = false;
                slowDownPressing = false;
                currOnGroundInputting = OnGroundInputting.None;
                currInAirInputting = InAirInputting.None;
                return;
            }
            if (yaw < (-minYaw))
            {
                // Same mapping, but it reaches up to maxTurningAngle; subtracting 1 keeps the
                // saturated angle just inside the turning band.
                angle = ((Mathf.Abs(yaw) - minYaw) / (maxYaw - minYaw) * (maxTurningAngle - maxSpeedUpAngle) + maxSpeedUpAngle) - 1;
            }
            else if (yaw > minYaw)
            {
                angle = -((Mathf.Abs(yaw) - minYaw) / (maxYaw - minYaw) * (maxTurningAngle - maxSpeedUpAngle) + maxSpeedUpAngle - 1);
            }
        }
        // A magnitude of 1 gives tilt input the full lean scale, and the half-rate turning on the
        // ground never applies to it.
        SetInputStatus(angle, 1f);
    }

    //摇杆输入处理
    private void JoystickInputting()
    {
        // The no-input value is an exact assigned constant, so an epsilon comparison detects it.
        if (Mathf.Abs(joystickAngle - CommonContainer.Constants.JoystickNoneAngle) > float.Epsilon)
        {
            switch (inputMode)
            {
                case InputMode.Joystick:
                    SetInputStatus(joystickAngle, myJoystick.JoystickAxis.magnitude);
                    break;
            }
        }
        else
        {
            OnJoystickMoveEnd();
        }
    }

    //摇杆停止输入处理
    //给人一种在摇摆是往前飞的手感
    private void OnJoystickMoveEnd()
    {
        speedUpPressing = false;
        slowDownPressing = false;
        charContainer.skillCtrl.JoystickAngle = CommonContainer.Constants.JoystickNoneAngle;

        currOnGroundInputting = OnGroundInputting.None;
        currInAirInputting = InAirInputting.None;


        // With magnitude 0 and angle 0 the target lean is 0, so leanRatio eases back toward
        // upright; no new speed target is sent.
        SetLeanRatio(0, charContainer.charCtrl.GetComponent<Rigidbody>().velocity.magnitude, 0, maxForwardSpeed, Mathf.Abs(0), 0, maxLeanAngle, 0);

    }
    #endregion

    private void SetInputStatus(float angle, float joystickMag)
    {
        // The no-input value passes straight through when a caller such as AiInput supplies it.
        if (angle.Equals(CommonContainer.Constants.JoystickNoneAngle))
        {
            OnJoystickMoveEnd();
            return;
        }
        if (charContainer.CurrMainState == CharacterContainer.MainState.OnGround)
        {
            // Bands with 20/60/120: ±20 inclusive is forward, 20 to 120 is left, -120 to -20 is
            // right, and anything beyond is slow-down; e.g. 90 is left, -150 is slow-down.
            if (angle >= (-maxSpeedUpAngle) && angle <= (maxSpeedUpAngle))
            {
                currOnGroundInputting = OnGroundInputting.Moveforward;
            }
            else if (angle >= ((maxSpeedUpAngle)) && angle < (maxSpeedUpWhileTurningAngle))
            {
                currOnGroundInputting = OnGroundInputting.Left;
            }
            else if (angle >= (-maxSpeedUpWhileTurningAngle) && angle < ((-maxSpeedUpAngle)))
            {
                currOnGroundInputting = OnGroundInputting.Right;
            }
            else if (angle >= ((maxSpeedUpWhileTurningAngle)) && angle < ((maxTurningAngle)))
            {
                currOnGroundInputting = OnGroundInputting.Left;
            }
            else if (angle >= (-maxTurningAngle) && angle < (-maxSpeedUpWhileTurningAngle))
            {
                currOnGroundInputting = OnGroundInputting.Right;
            }
            else
            {
                currOnGroundInputting = OnGroundInputting.SlowDown;
            }

            targetAngularSpeed = angularSpeedCurve.Evaluate(Mathf.Abs(angle));
            // A light stick push between 0.3 and 0.6 halves the turn rate; this only applies on
            // the ground.
            if (joystickMag > 0.3f && joystickMag <= 0.6f)
            {
                targetAngularSpeed *= 0.5f;
            }
            targetMoveSpeed = speedUpSpeedCurve.Evaluate(Mathf.Abs(angle));
            charContainer.charCtrl.SetSpeed(targetMoveSpeed, targetAngularSpeed);
            this.joystickAngle = angle;
            int leftOrRight = 0;
            if (currOnGroundInputting == OnGroundInputting.Left)
            {
                leftOrRight = -1;
            }
            if (currOnGroundInputting == OnGroundInputting.Right)
            {
                leftOrRight = 1;
            }

            SetLeanRatio(joystickMag, charContainer.charCtrl.GetComponent<Rigidbody>().velocity.magnitude,
                0, maxForwardSpeed, Mathf.Abs(angle), 0, maxLeanAngle, leftOrRight);
        }
        else if (charContainer.CurrMainState == CharacterContainer.MainState.InAir)
        {
            // The in-air bands match the ground bands, but the turn rate is never halved.
            if (angle >= (-maxSpeedUpAngle) && angle <= (maxSpeedUpAngle))
            {
                currInAirInputting = InAirInputting.Moveforward;
            }
            else if (angle >= ((maxSpeedUpAngle)) && angle < (maxSpeedUpWhileTurningAngle))
            {
                currInAirInputting = InAirInputting.Left;
            }
            else if (angle >= (-maxSpeedUpWhileTurningAngle) && angle < ((-maxSpeedUpAngle)))
            {
                currInAirInputting = InAirInputting.Right;
            }
            else if (angle >= ((maxSpeedUpWhileTurningAngle)) && angle < ((maxTurningAngle)))
            {
                currInAirInputting = InAirInputting.Left;
            }
            else if (angle >= (-maxTurningAngle) && angle < (-maxSpeedUpWhileTurningAngle))
            {
                currInAirInputting = InAirInputting.Right;
            }
            else
            {
                currInAirInputting = InAirInputting.SlowDown;
            }
            targetAngularSpeed = angularSpeedCurve.Evaluate(Mathf.Abs(angle));
            targetMoveSpeed = speedUpSpeedCurve.Evaluate(Mathf.Abs(angle));
            charContainer.charCtrl.SetSpeed(targetMoveSpeed, targetAngularSpeed);
            joystickAngle = angle;

            int leftOrRight = 0;
            if (currInAirInputting == InAirInputting.Left)
            {
                leftOrRight = -1;
            }
            if (currInAirInputting == InAirInputting.Right)
            {
                leftOrRight = 1;
            }
            SetLeanRatio(joystickMag, charContainer.charCtrl.GetComponent<Rigidbody>().velocity.magnitude,
                0, maxForwardSpeed, Mathf.Abs(angle), 0, maxLeanAngle, leftOrRight);
        }
        else
        {
            // In any other main state the angle is only classified, with no speed or lean change.
            if (angle >= (-maxSpeedUpAngle) && angle <= (maxSpeedUpAngle))
            {
                currOnGroundInputting = OnGroundInputting.Moveforward;
            }
            else if (angle >= ((maxSpeedUpAngle)) && angle < (maxSpeedUpWhileTurningAngle))
            {
                currOnGroundInputting = OnGroundInputting.Left;
            }
            else if (angle >= (-maxSpeedUpWhileTurningAngle) && angle < ((-maxSpeedUpAngle)))
            {
                currOnGroundInputting = OnGroundInputting.Right;
            }
            else if (angle >= ((maxSpeedUpWhileTurningAngle)) && angle < ((maxTurningAngle)))
            {
                currOnGroundInputting = OnGroundInputting.Left;
            }
            else if (angle >= (-maxTurningAngle) && angle < (-maxSpeedUpWhileTurningAngle))
            {
                currOnGroundInputting = OnGroundInputting.Right;
            }
            else
            {
                currOnGroundInputting = OnGroundInputting.SlowDown;
            }
        }
    }

    //最后调用
    //摇杆幅度 车速 最小摇杆幅度 最大摇杆幅度 摇杆角度 角速度 最小偏斜角 最大偏斜角 左右标记
    public void SetLeanRatio(float joystickMagnitude, float speed, float minSpeed, float maxSpeed, float angle, float minLeanAngle, float maxLeanAngle, int leftOrRight)
    {
        // Example: angle 45 with maxLeanAngle 90 gives 0.5; magnitude 0.5 gives (0.2/0.4) = 0.5,
        // so the target is 0.25, and leanRatio moves from 0 to 0.125 at T 0.5.
        targetLeanRatio = (angle - minLeanAngle) / (maxLeanAngle - minLeanAngle);
        targetLeanRatio = targetLeanRatio <= 1 ? targetLeanRatio : 1;
        targetLeanRatio *= Mathf.Clamp((joystickMagnitude - 0.3f) / (0.7f - 0.3f), 0.5f, 1f);

        leanRatio = Mathf.Lerp(leanRatio, targetLeanRatio, leanRatioLerpT);
    }

    public void UpdateInputMode()
    {
        if (!charContainer.isAi)
        {
            if (GameData.Instance.settingData.isStick)
            {
                SetInputMode(InputMode.Joystick);
            }
            else
            {
                // Same selection as in Start, so a changed setting takes effect mid-game, with the
                // tilt filter seeded again.
                lowPassValue = Input.acceleration;
                Input.gyro.enabled = true;
                SetInputMode(InputMode.Gyroscope);
            }
        }
    }

    public void AiInput(float angle , float joystickMag)
    {
        // An AI bypasses the stick and the flags, sending its angle and magnitude straight to the
        // same classification and speed path.
        SetInputStatus(angle , joystickMag);
    }
}
