/*
 * Draws a trail with the attached LineRenderer: Start places trailResolution points, and
 * FixedUpdate moves them on every physics step. The head point follows this object's position,
 * pushed one physics step ahead by the player's Rigidbody velocity. Each later point eases toward
 * the point before it plus offset along a direction aimed from this object at a spot in front of
 * the main camera, so the trail bends toward the view.
 */
using UnityEngine;

/// <summary>
/// 自定义拖尾效果
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class ManualTrail : MonoBehaviour {

    public enum LocalDirections
    {
        XAxis,
        YAxis,
        ZAxis
    }


    public int trailResolution;//拖尾数量

    private LineRenderer lineRenderer;
    
    private Vector3[] lineSegmentPositions;
    private Vector3[] lineSegmentVelocities;

    public float offset;
    private Vector3 facingDirection;

    public LocalDirections localDirectionToUse;
    public float lagTime;
    public float cameraPosFwdOffset;
     

    Transform camera;
    Rigidbody playerRigidbody;

    private Vector3 GetDirection()
    {
        // The target spot is cameraPosFwdOffset ahead of the camera and half a unit opposite this
        // object's up axis; the result is normalized, so offset alone sets the spacing between
        // points.
        return (camera.position+camera.forward*cameraPosFwdOffset+-transform.up*0.5f - transform.position).normalized;
    }

    void Start()
    {
        camera = Camera.main.transform;
        playerRigidbody = MainSceneContainer.Instance.GetCharContainer("Player").GetComponent<Rigidbody>();
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(trailResolution);
        lineSegmentPositions = new Vector3[trailResolution];
        lineSegmentVelocities = new Vector3[trailResolution];
        facingDirection = GetDirection();
        for (int i = 0; i < lineSegmentPositions.Length; i++)
        {
            lineSegmentPositions[i] = new Vector3();
            lineSegmentVelocities[i] = new Vector3();
            if (i == 0)
            {
                lineSegmentPositions[i] = transform.position;
            }
            else
            {
                // Seeds point i at i times offset along the facing direction; for example, offset
                // 0.2 puts point 3 at 0.6 units out.
                lineSegmentPositions[i] = transform.position + facingDirection * (offset * i);
            }
        }
    }

    void FixedUpdate()
    {
        facingDirection = GetDirection();
        for (int i = 0; i < lineSegmentPositions.Length; i++)
        {
            if (i == 0)
            {// head
                // Looks up the player's Rigidbody again if it is missing or has been destroyed.
                if(!playerRigidbody)
                {
                    playerRigidbody = MainSceneContainer.Instance.GetCharContainer("Player").GetComponent<Rigidbody>();
                }

                lineSegmentPositions[i] = transform.position + playerRigidbody.velocity * Time.fixedDeltaTime;
            }
            else
            {//拖尾
                // SmoothDamp keeps one velocity per point in lineSegmentVelocities; a larger
                // lagTime makes the tail lag further behind.
                lineSegmentPositions[i] = Vector3.SmoothDamp(lineSegmentPositions[i], lineSegmentPositions[i - 1] + facingDirection * offset, ref lineSegmentVelocities[i], lagTime);
            }
            lineRenderer.SetPosition(i, lineSegmentPositions[i]);
        }
    }
}
