/*
 * Steers one AI racer along a list of track points by feeding steering input to its
 * InputController. Start picks a track group from the race track manager, computes a
 * sideways-shifted finish point and calls Init, which aims at the first point. AIManager calls
 * AiUpdate in turn; it measures the signed distance to a plane through the current target and
 * advances the target once that distance goes negative. While the character is on the ground,
 * ProcessMoving turns the heading error and the distance into a steering angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class AINavigation : MonoBehaviour
{

    public enum NaviState { Left, Right, Forward, Slowdown, None }
    public NaviState naviState = NaviState.None;

    /// <summary>
    /// 输入
    /// </summary>
    [SerializeField]
    private InputController inputCtrl;

    /// <summary>
    /// 方向-角度变换曲线
    /// </summary>
    [SerializeField]
    private AnimationCurve angle2AngleCurve;

    /// <summary>
    /// 距离-角度变换曲线
    /// </summary>
    [SerializeField]
    private AnimationCurve dist2AngleCurve;
    [SerializeField]
    private CharacterContainer charContainer;

    private float noneAngle;

    /// <summary>
    /// 轨道上的点。
    /// </summary>
    public List<Vector3> trackPoints;

    /// <summary>
    /// ai抵达的前一个点
    /// </summary>
    private Vector3 prevTargetPoint;

    /// <summary>
    /// ai当前目标
    /// </summary>
    private Vector3 currTargetPoint;

    /// <summary>
    /// ai当前目标的抵达平面
    /// </summary>
    private Plane currTargetPlane;

    /// <summary>
    /// ai当前目标的索引
    /// </summary>
    public int currTargetPointIdx;

    /// <summary>
    /// 自己和当前目标的抵达平面的距离
    /// </summary>
    public float currDist2TargetPlane;

    /// <summary>
    /// 终点
    /// </summary>
    private Vector3 trackPointEnd;

    /// <summary>
    /// ai情况下终点是否到达
    /// </summary>
    public bool isFinished;


    /// <summary>
    /// 使用轨道启动器的节点，表明满足条件下，就采用这个节点带表的轨道。
    /// </summary>
    public bool UseAnotherWayIfCan;

    public UILabel dist2PlaneLabel;//测试用

    /// <summary>
    /// Side offsets for the finish point, indexed by the last digit of the object's name: 0 gives
    /// none, 1 shifts by -4 and 2 by +4 along the lateral direction.
    /// </summary>
    private float[] shiftDistArray = new float[] { 0, -4, 4 };

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        isFinished = false;
        prevTargetPoint = transform.position;
        //取得第0个节点的点
        currTargetPointIdx = 0;
        currTargetPoint = trackPoints[currTargetPointIdx];
        Vector3 normal = (prevTargetPoint - currTargetPoint).normalized;
        // The normal points from the target back toward the previous point, so the AI's side of
        // the plane has positive distance and passing the target turns it negative.
        currTargetPlane = new Plane(normal, currTargetPoint);
    }

    void Start()
    {
        noneAngle = CommonContainer.Constants.JoystickNoneAngle;
        // Both curves are rebuilt here, replacing any inspector values. The angle curve maps a
        // heading error from -45 to 45 degrees onto 90 to -90. The distance curve weights that
        // result from 0 at a distance of 6 up to 5 at 20.
        angle2AngleCurve = new AnimationCurve(new Keyframe(-45, 90), new Keyframe(0, 0), new Keyframe(45, -90));
        dist2AngleCurve = new AnimationCurve(new Keyframe(20, 5), new Keyframe(6, 0));
        int pathType = 0;
        // The alternate group at index 1 is used only when the flag is set and the manager holds
        // more than one group.
        if (UseAnotherWayIfCan && MainSceneContainer.Instance.racetrackManager.AiTrackPointsGroups.Count > 1)
        {
            pathType = 1;
        }
        trackPoints = MainSceneContainer.Instance.racetrackManager.AiTrackPointsGroups[pathType];
        if (trackPoints.Count <= 2)
        {
            // With two or fewer points, neither the finish point nor Init is set up.
            return;//轨道无节点。ai无运动。
        }
        CalcTrackPointEnd();
        Init();
    }

    /// <summary>
    /// //峡谷轨道ai终点位置和其它ai终点位置有区别，以防止ai重叠
    /// </summary>
    void CalcTrackPointEnd()
    {
        if (trackPoints.Count > 1)
        {
            trackPointEnd = trackPoints[trackPoints.Count - 1];//终点为最后一个节点的点
            Vector3 p = trackPoints[trackPoints.Count - 2];//取最后一个节点前一个节点的点
            Vector3 lastSegment = trackPointEnd - p;
            // Crossing the last segment with up gives a horizontal direction perpendicular to it.
            Vector3 dir = Vector3.Cross(lastSegment, Vector3.up).normalized;//要求终点点要往侧偏移
            string nameStr = name.Trim();
            // Subtracting '0' gives a digit's value, so a name ending in 2 yields 2. A non-digit
            // last character falls outside 0..2 and leaves the end unshifted.
            int lastIdx = nameStr[nameStr.Length - 1] - '0';
            if (lastIdx >= 0 && lastIdx < shiftDistArray.Length)
            {
                trackPointEnd += dir * shiftDistArray[lastIdx];//不是向总是负向偏移
            }
        }
    }

    /// <summary>
    /// 抵达当前目标
    /// </summary>
    void ArrivingTarget()
    {
        currTargetPointIdx++;
        prevTargetPoint = currTargetPoint;
        // The last track point is never targeted directly; the shifted trackPointEnd takes its
        // place.
        if (currTargetPointIdx < trackPoints.Count - 1)
        {
            //非最后一个节点
            currTargetPoint = trackPoints[currTargetPointIdx];
        }
        else
        {
            //最后一个节点
            currTargetPoint = trackPointEnd;
        }
        Vector3 normal = (prevTargetPoint - currTargetPoint).normalized;
        currTargetPlane = new Plane(normal, currTargetPoint);
    }

    /// <summary>
    /// AI一次更新时的逻辑
    /// </summary>
    public void AiUpdate()
    {
        currDist2TargetPlane = currTargetPlane.GetDistanceToPoint(transform.position);
        if (currDist2TargetPlane < 0f)
        {
            // At most one target advances per update, even if several planes were passed since the
            // last call.
            ArrivingTarget();
        }
        if (!isFinished)
        {
            //未到终点时才有操作
            ProcessMoving();
        }
    }

    /// <summary>
    /// 处理移动
    /// </summary>
    void ProcessMoving()
    {
        if (charContainer.CurrMainState == CharacterContainer.MainState.OnGround)
        {
            //角色在地面时才进行地面的定位操作
            targetDir = currTargetPoint - transform.position;
            dist = targetDir.magnitude;
            angle = Math3d.AngleAroundAxis(transform.forward, targetDir, Vector3.up);
            inputAngle = angle2AngleCurve.Evaluate(angle);
            // Example: a heading error of -45 degrees gives 90 and a distance of 20 gives 5, so
            // 450, which the clamp below cuts to 90. At a distance of 6 the weight is 0 and no
            // steering is applied.
            inputAngle = angle2AngleCurve.Evaluate(angle) * dist2AngleCurve.Evaluate(dist);
            if (inputAngle > 90)
            {
                inputAngle = 90;
            }
            else if (inputAngle < -90)
            {
                inputAngle = -90;
            }
            inputCtrl.AiInput(inputAngle, 1f);
        }
    }

    /// <summary>
    /// Working values of the latest ProcessMoving run, kept as fields.
    /// </summary>
    private float dist;
    private float angle;
    private float inputAngle;
    private Vector3 targetDir;

    public float drawPlaneSize = 10f;
}
