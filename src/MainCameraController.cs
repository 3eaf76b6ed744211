/*
 * Drives a chase camera that follows a target from behind and above, and stages the game-opening
 * countdown. Awake sets up the fade curve and the cameras: low-performance devices get one camera,
 * and others get an extra child SceneCamera. GameOpenningStart spins the camera around the target
 * while the fade overlay pulses, and GameStart ends the fade, resets damping and, on the
 * two-camera setup, moves the Player layer to the main camera. FixedUpdate computes the follow
 * position from the target's speed and tilt. LateUpdate then lifts it clear of the racetrack and
 * writes the final position.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MainCameraController : MonoBehaviour {
	
	/// <summary>
	/// Difference between the camera's smoothed yaw and the target's yaw, recomputed each fixed
	/// step; nothing in this class reads it.
	/// </summary>
	public float relativeAngle;
	public Transform target;
	public float lerpRatio = 0.5f;
	/// <summary>
	/// Current forward speed divided by max forward speed, taken from charContainer each fixed
	/// step; drives both follow distance and height.
	/// </summary>
	public float speedRatio;
	public float distance;
	public float distance2Target;
	public float minDistance = 2f;
	public float maxDistance = 3f;
	public AnimationCurve heightDampingCurve;
	public float minHeight = 1f;
	public float maxHeight = 2f;
	public Vector3 lookAtPointAjust = Vector3.zero;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float angleAroundYAxis;
	/// <summary>
	/// While true, FixedUpdate adds angleAroundYAxis to the wanted yaw so the opening spin shows;
	/// GameStart and OnEnable clear it.
	/// </summary>
	bool isGameOpenningStart;
	public CharacterContainer charContainer;

	/// <summary>
	/// 用来播放游戏开始过场动画
	/// </summary>
	public AnimationCurve alphaCurve;
	private float fadeTime = 0.5f;
	private float showTimeAfterFade = 1.1f;
	private MCameraFade cameraFade;
	private float startTime;
	/// <summary>
	/// Set by GameOpenningStart and cleared by GameStart; only while true does FixedUpdate drive
	/// the fade overlay from alphaCurve.
	/// </summary>
	private bool canFadeCamera;

	/// <summary>
	/// 开启摄影机，显示player
	/// </summary> 	
	private Camera sceneCamera;
	public DG.Tweening.Ease ease = Ease.Linear;
	bool isGliding;
	/// <summary>
	/// Each set shifts the height range by 0.2 and the distance range by 1, up for true and down
	/// for false. The ranges return to their base values only when true and false sets pair up.
	/// </summary>
	public bool IsGliding
	{
		set
		{
			isGliding = value;
			if (isGliding)
			{
				minHeight += 0.2f;
				maxHeight += 0.2f;
				minDistance++;
				maxDistance++;
			}
			else
			{
				minHeight -= 0.2f;
				maxHeight -= 0.2f;
				minDistance--;
				maxDistance--;
			}
		}
	}

	/// <summary>
	/// Runs before Start, so the cameras exist and startTime is taken before any fade is evaluated;
	/// alphaCurve is measured from this moment.
	/// </summary>
	void Awake()
	{
		Debug.LogWarning("MainCam Awake");
		isGameOpenningStart = false;
		SetLayerCullDistances();
		startTime = Time.time;
		// Fade alpha over time since Awake: 0 until 1.1 s, peak 1 at 1.6 s, back to 0 at 2.1 s,
		// then 0 until 3.2 s, peak at 3.7 s, back to 0 at 4.2 s.
		alphaCurve = new AnimationCurve(
			                        new Keyframe(0, 0),

			                        new Keyframe(showTimeAfterFade, 0),
			                        new Keyframe(fadeTime+showTimeAfterFade, 1),
			                        new Keyframe(fadeTime*2+showTimeAfterFade, 0),

			                        new Keyframe(fadeTime*2+showTimeAfterFade*2, 0),
			                        new Keyframe(fadeTime*3+showTimeAfterFade*2, 1),
			                        new Keyframe(fadeTime*4+showTimeAfterFade*2, 0)
			                        ); 
	}
	/// <summary>
	/// One entry per Unity layer; an entry of 0 makes that layer use the camera's far clip plane,
	/// so only layers 17 and 18 get their own 200-unit limit.
	/// </summary>
	private float[] layerCullingDistances;
	// Use this for initialization
	void Start () {
		cameraFade = GetComponent<MCameraFade>();
		if (!charContainer)
		{
			charContainer = MainSceneContainer.Instance.GetCharContainer("Player");
		}

	}

	void SetLayerCullDistances()
	{

		layerCullingDistances = new float[32];

		layerCullingDistances[17] = 200f;
		layerCullingDistances[18] = 200f;


		if (PerformManager.IsLowPerform() || PerformManager.IsWorstPerform()
			|| PerformManager.IsUnderMiddlePerform())
		{
			Debug.LogWarning("Low");
			InitLowPerformCamera();
		}
		else 
		{
			Debug.LogWarning("High");
			// If the loaded prefab is not a GameObject, this falls back to the single-camera setup.
			GameObject camObj = Instantiate(Resources.Load("Camera/SceneCamera")) as GameObject;
			if (!camObj)
			{
				Debug.LogWarning("camObj is null");
				InitLowPerformCamera();
			}else
			{
				camObj.transform.parent = transform;
				camObj.transform.localPosition = Vector3.zero;
				camObj.transform.localRotation = Quaternion.identity;
				camObj.transform.localScale = Vector3.one;
				
				sceneCamera = camObj.GetComponent<Camera>();
				InitHighPerformCamera();
			}
		}
	}

	/// <summary>
	/// Single-camera setup: this camera draws every layer out to 5000 units, with layers 17 and 18
	/// cut at 200.
	/// </summary>
	void InitLowPerformCamera()
	{
		GetComponent<Camera>().cullingMask = -1;
		GetComponent<Camera>().layerCullDistances = layerCullingDistances;
		GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		GetComponent<Camera>().farClipPlane = 5000f;
	}

	/// <summary>
	/// Two-camera setup: the child SceneCamera draws the world out to 5000 with this camera's field
	/// of view, plus the Player layer. This camera keeps its depth buffer, draws nothing and
	/// reaches only 200 units until GameStart gives it the Player layer.
	/// </summary>
	void InitHighPerformCamera()
	{
		sceneCamera.layerCullDistances = layerCullingDistances;
		sceneCamera.clearFlags = CameraClearFlags.SolidColor;
		sceneCamera.fieldOfView = GetComponent<Camera>().fieldOfView;
		sceneCamera.cullingMask |= (1<<LayerMask.NameToLayer("Player"));
		sceneCamera.farClipPlane = 5000f;
		GetComponent<Camera>().cullingMask = 0;
		GetComponent<Camera>().farClipPlane = 200f;
		GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
	}
	
	public void Init()
	{
		transform.position = new Vector3 (-1f, 171f, -688f);
		transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Subscriptions are paired with OnDisable so a disabled camera gets no opening or start
	/// events.
	/// </summary>
	void OnEnable()
	{
		isGameOpenningStart = false;
		GameEventManager.GameOpenningStart += GameOpenningStart;
		GameEventManager.GameStart += GameStart;
	}

	void OnDisable()
	{
		GameEventManager.GameOpenningStart -= GameOpenningStart;
		GameEventManager.GameStart -= GameStart;
	}

	void GameOpenningStart()
	{
		canFadeCamera = true;
		// With damping 900 the LerpAngle factor in FixedUpdate is clamped to 1, so the camera
		// snaps to each new spin angle instead of easing.
		rotationDamping = 900;
		isGameOpenningStart = true;
		StartCoroutine(ChangeCameraRotation());
	}

	IEnumerator DelayGameOpenningOver()
	{
		yield return new WaitForEndOfFrame();
		angleAroundYAxis = 0;
		GameEventManager.TriggerGameOpenningOver();
	}

	/// <summary>
	/// Counts down 3, 2, 1, 0 while orbiting the target. Starts are at 0, 1.6 and 3.7 s, and the
	/// opening ends at 6.1 s. Each step jumps to a new angle and tweens 20 degrees further. The
	/// jumps at 1.6 and 3.7 s equal the peak times of alphaCurve, which is measured from Awake.
	/// </summary>
	IEnumerator ChangeCameraRotation()
	{
		MainSceneContainer.Instance.CountDown(3);
		angleAroundYAxis = 130;
		DOTween.To(()=>
			angleAroundYAxis, 
			x => angleAroundYAxis = x, 
			150, showTimeAfterFade).SetEase(ease);
		
		yield return new WaitForSeconds(showTimeAfterFade+fadeTime);
		MainSceneContainer.Instance.CountDown(2);
		angleAroundYAxis = 220;
		
		DOTween.To(()=>
			angleAroundYAxis, 
			x => angleAroundYAxis = x, 
			240, showTimeAfterFade+fadeTime/2).SetEase(ease);
		
		yield return new WaitForSeconds(showTimeAfterFade+fadeTime*2);
		MainSceneContainer.Instance.CountDown(1);
		angleAroundYAxis = 340;
		
		DOTween.To(()=>
			angleAroundYAxis, 
			x => angleAroundYAxis = x, 
			360, showTimeAfterFade+fadeTime/2).SetEase(ease);
		
		yield return new WaitForSeconds(showTimeAfterFade+fadeTime*2);
		MainSceneContainer.Instance.CountDown(0);
		// A short pause after the 0 count before the opening-over event fires.
		yield return new WaitForSeconds(0.3f);

		GameEventManager.TriggerGameOpenningOver();
	}

	/// <summary>
	/// Sets the overlay alpha to 0 and stops the opening fade and spin. Damping drops to 1 so the
	/// camera then eases behind the target.
	/// </summary>
	void GameStart()
	{
		cameraFade.SetFadeTexAlpha(0);
		cameraFade.FadeOver();

		canFadeCamera = false;
		rotationDamping = 1;
		angleAroundYAxis = 0;
		isGameOpenningStart = false;

		// The single-camera setup has no sceneCamera, so it stops here.
		if (PerformManager.IsLowPerform() || PerformManager.IsWorstPerform()
			|| PerformManager.IsUnderMiddlePerform())
		{
			return;
		}

		// Widens the scene camera's view to 90 degrees over 5 seconds.
		DOTween.To(()=>
			sceneCamera.fieldOfView, 
			x=> sceneCamera.fieldOfView = x, 
			90, 
			5
			).SetEase(Ease.Linear);

		// Hands the Player layer from the scene camera to this camera so the player is drawn only
		// once.
		sceneCamera.cullingMask &= ~(1<<LayerMask.NameToLayer("Player"));
		GetComponent<Camera>().cullingMask |= (1<<LayerMask.NameToLayer("Player"));
	}
	
    private Quaternion currentRotation;
    private float currentRotationAngle;
	private float wantedRotationAngle;
    private Vector3 wantedPos;
    private float wantedHeight;
    private float heightOfAngle;
    private float currentHeight;
    
    /// <summary>
    /// Produces wantedPos and places the camera, then LateUpdate may lift it. Does nothing until
    /// target is assigned.
    /// </summary>
    void FixedUpdate() {
		if (canFadeCamera)
		{
			cameraFade.SetFadeTexAlpha(alphaCurve.Evaluate(Time.time - startTime));
		}
		if (!target)
		{
			return;
		}
		speedRatio = charContainer.charCtrl.CurrForwardSpeed/charContainer.charCtrl.maxForwardSpeed;

		wantedRotationAngle = target.eulerAngles.y;

		if (isGameOpenningStart)
		{
			wantedRotationAngle += angleAroundYAxis;
		}


		currentRotationAngle = transform.eulerAngles.y;
		// LerpAngle takes the short way around, so a yaw of 350 heading to 10 moves through 0, not
		// back through 180.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, (rotationDamping * Time.deltaTime));
		relativeAngle = currentRotationAngle - target.eulerAngles.y;
		currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        // Speed is halved here, so with the defaults 2 and 3 full speed gives 1 * 0.5 * 1 + 2 =
        // 2.5. The maximum is reached only at twice max speed.
        distance = speedRatio / 2 * (maxDistance - minDistance) + minDistance;
		// Keeps the distance from dropping below the minimum when speedRatio is negative.
		if (distance < minDistance)
		{
			distance = minDistance;
		}
		wantedPos = Vector3.zero;
		if (CommonContainer.Constants.CameraRotateAlongCharacter)
		{
			// Places the camera distance units behind the target along the smoothed yaw; height is
			// added below.
			wantedPos = target.position - currentRotation * Vector3.forward * distance;
		}else
		{
			// Otherwise drifts toward a point behind the target on world -Z, without following its
			// yaw.
			wantedPos = Vector3.Lerp (transform.position, target.position - Vector3.forward*distance, lerpRatio * Time.deltaTime);
		}
		// Example with the defaults 1 and 2 and half speed: 0.5 * 1 + 1 = 1.5 above the target.
		wantedHeight = speedRatio * (maxHeight - minHeight) + minHeight;

		// Extra rise for a tilted target: at distance 2.5 and 10 degrees of tilt, 2.5 * tan(10°) ≈
		// 0.44.
		heightOfAngle = distance * Mathf.Tan(Vector3.Angle(Vector3.up, target.up) * Mathf.Deg2Rad);
		wantedHeight += heightOfAngle;
        currentHeight = transform.position.y - target.position.y;
		
		// The damping rate is read from the curve by how far the height is off, so large and small
		// gaps can ease at different speeds.
		heightDamping = heightDampingCurve.Evaluate(Mathf.Abs(wantedHeight - currentHeight));

        currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Keeps the height, measured from the target, within the tilt-adjusted min and max.
		if (currentHeight < heightOfAngle + minHeight)
		{
			currentHeight = heightOfAngle + minHeight;
		}
		if (currentHeight > heightOfAngle + maxHeight)
		{
			currentHeight = heightOfAngle + maxHeight;
		}

        wantedPos += new Vector3 (0, currentHeight, 0);

		// If height plus offset put the camera farther than distance from the target, it is pulled
		// back onto that sphere, so the gap never exceeds distance.
		Vector3 delta = wantedPos - target.position;

		if (delta.sqrMagnitude > distance * distance)
		{
			wantedPos = target.position + delta.normalized * distance;
		}
        transform.position = wantedPos;

		// Aims at the target, offset by lookAtPointAjust, after the position is set.
		transform.LookAt(target.position + lookAtPointAjust);
    }

	/// <summary>
	/// Casts down up to 100 units against the Racetrack layer. If the camera is under 0.5 above the
	/// hit point, it is raised to 0.5: at 0.2 above, it is lifted 0.3.
	/// </summary>
	void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		LayerMask mask = 1 << LayerMask.NameToLayer("Racetrack");
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 100, mask))
		{
			float heightAboveTrack = (transform.position - hit.point).magnitude;
			if (heightAboveTrack < 0.5f)
			{
				// wantedPos is rebuilt each fixed step. Once the camera is at 0.5 the next frame's
				// check no longer fires, so the lift does not keep adding up.
				wantedPos += new Vector3(0, 0.5f-heightAboveTrack, 0);
			}
		}

		// Reapplies wantedPos each frame whether or not the ray hit, so the position follows the
		// last fixed step.
		transform.position = wantedPos;
	}

	Vector3 prevPos;
	float prevYAngle;
	/// <summary>
	/// Logs how far the target moved along its own up axis and how much its yaw changed since the
	/// last call, then stores the current values for the next one.
	/// </summary>
	void TargetDiffLogger()
	{
		float posDiff = Vector3.Dot(target.position - prevPos, target.up);
		Debug.LogWarning("posDiff: " + posDiff);
		Debug.LogWarning("angleDiff: " + (target.eulerAngles.y - prevYAngle));
		prevPos = target.position;
		prevYAngle = target.eulerAngles.y;
	}

}
