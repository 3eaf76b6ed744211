/*
 * Drives the player's visual feedback each physics step: radial blur, board and hand trail
 * lengths, skid marks, skid smoke, and a speed icon on weaker devices. Start picks a performance
 * tier. On the lowest tiers it destroys the trail and skidmark objects and clears canShowEffect,
 * so FixedUpdate takes the icon branch instead of the blur and trail branch. SpeedUpEffect,
 * BoostEffect and GlideEffect only set flags, and FixedUpdate reads those flags afterwards to
 * switch the blur or icon. Trails change through DOTween tweens that restart only when their
 * on/off direction flips. Skid marks are drawn only after the GameStart event has fired.
 */
using UnityEngine;
using DG.Tweening;

public class CharEffectsCtrl : MonoBehaviour {

	private MCharacterController charCtrl;
	private SkillController skillCtrl;
	private GlideController glideCtrl;

	public ImageEffect_RadialBlur radialBlur;
	public GameObject boardHead;
	public GameObject boardMid;
	public GameObject boardTail;
	public Skidmarks skidmarks;
	/// <summary>
	/// Also serves as the emit anchor for skid smoke, so smoke follows the last point written by
	/// CalcSkidmarks.
	/// </summary>
	public Vector3 skidmarkPoint = Vector3.zero;	//踢地面的点
	private Vector3 skidmarkNormal = Vector3.zero;	//踢地面的点的法线
	public float moveforwardDuration = 0.7f;
	public float slowdownDuration;
	public float slowdownDelay = 0.2f;
	public float moveforwardDelay = 0.1f;	
	public bool isDeviceNB = true;

	public AnimationClip slowdownClip;

	public bool useLegacyParticalSystem;
	public ParticleEmitter skidSmokeLegacy;
	public ParticleSystem skidSmoke;
	public float ratio;
	public float upVel;
	
	private bool isGaming;
	/// <summary>
	/// Index returned by the last AddSkidMark call and passed back on the next one; -1 is passed
	/// instead whenever contact is lost or the board has not moved.
	/// </summary>
	private int skidIdx = -1;
	private Vector3 prevPoint = Vector3.zero;

	public GameObject speedUpImage;	//加速时候出现的icon
	public TrailRenderer boardFrontTrail;
	public TrailRenderer boardBackTrail;
	public TrailRenderer leftHandTrail;
	public TrailRenderer rightHandTrail;
	
	public float boardTrailFadeInDuration = 3f;
	public float boardTrailFadeOutDuration = 0.5f;

	public bool canShowEffect = true;		//是否显示各种效果  - 与硬件性能有关
	public bool canShowSmoke;				//是否显示烟尘 - 当移动设备处于高配置的时候就自动显示烟尘

	public float maxTrailTime = 0.5f;
	
	/// <summary>
	/// Starts true, so a first RollingEffect(true) starts nothing and the first
	/// RollingEffect(false) starts the fade-out.
	/// </summary>
	private bool isRollTweenForward = true;
	private DG.Tweening.Tweener rollTweener1;			//以防暴力踩踏
	private DG.Tweening.Tweener rollTweener2;			//以防暴力踩踏
	/// <summary>
	/// Recomputed each step from forward speed and never below minScaleRatio.
	/// </summary>
	private float scaleRatio = 1;
	private float minScaleRatio = 0.5f;

	private DG.Tweening.Tweener boostTweener1;
	private DG.Tweening.Tweener boostTweener2;
	private bool isBoostTweenForward = true;

	private bool canSuperSpeedUpBlur;
	private bool canBoostBlur;
	private bool canGlideBlur;

	private bool canSuperSpeedUpShowImage;
	private bool canBoostShowImage;
	private bool canGlideShowImage;
	
	public CharacterContainer charContainer;

	private RaycastHit hit;

	private float intensity;
	private float angle;

	/// <summary>
	/// Maps body speed to the smoke particle's maximum size. With zero tangents the midpoint is
	/// exact, so speed 20 gives 2.5, and speeds outside 18 to 22 hold at 2 or 3.
	/// </summary>
	public AnimationCurve smokeSizeCurve = new AnimationCurve(new Keyframe(18,2), new Keyframe(22,3));

	Vector3 vel;
	Vector3 pos;

	void Start () {
		charContainer = MainSceneContainer.Instance.GetCharContainer("Player");
		charCtrl = charContainer.charCtrl;
		skillCtrl = charContainer.skillCtrl;
		glideCtrl = charContainer.glideCtrl;


		//判断是否需要开启效果
		if(PerformManager.IsWorstPerform()||PerformManager.IsLowPerform()||PerformManager.IsUnderMiddlePerform()) {
			canShowEffect = false;
			DestroyAllEffectObjs();
		}else if(PerformManager.IsHighPerform()) {		//高配开启烟尘
			canShowSmoke = true;
			if(skidSmokeLegacy) {
				skidSmokeLegacy.gameObject.SetActive(true);
			}
		}

		if(canShowEffect) {
			if(!radialBlur) {
				// Fallback lookup: the blur component on the main camera's first child.
				radialBlur = Camera.main.transform.GetChild(0).GetComponent<ImageEffect_RadialBlur>();
			}
		}

		// Example: a 1 second slowdown clip gives 0.56 seconds.
		slowdownDuration = 0.56f*slowdownClip.length;

		//一些事件监听
		GameEventManager.GameStart+= GameStart;
	}

	void GameStart() {
		isGaming = true;
	}

	void OnDestroy() {
		GameEventManager.GameStart -= GameStart;
	}

	//销毁所有的效果需要的游戏对象
	void DestroyAllEffectObjs() {
		DestroyImmediate(boardFrontTrail.gameObject);
		DestroyImmediate(boardBackTrail.gameObject);
		DestroyImmediate(leftHandTrail.gameObject);
		DestroyImmediate(rightHandTrail.gameObject);
		DestroyImmediate(skidmarks.gameObject);
	}

	//初始化相关的js脚本
	public void Init() {
		// Makes the first mark after init start without a previous index.
		skidIdx = -1;

		if(skidmarks &&  PerformManager.IsMiddlePerform() || PerformManager.IsHighPerform()) {
			try {
				// If init throws, skidmarks is cleared so FixedUpdate stops calling CalcSkidmarks.
				skidmarks.InitSkidmarks();
			}catch(System.Exception) {
				skidmarks = null;
			}
		}
	}
	
	void FixedUpdate() {
		if(canShowEffect) {
			// A failed skidmark init leaves skidmarks null, and then no marks are drawn.
			if(isGaming && skidmarks) {
				CalcSkidmarks();
			}
			if(canShowSmoke) {
				CalcSkidSmoke();
			}
			
			// These run in both branches, because each one writes either the blur flag or the icon
			// flag depending on canShowEffect.
			SpeedUpEffect();
			BoostEffect();
			if(glideCtrl) {
				GlideEffect();
			}
			
			if(canSuperSpeedUpBlur||canBoostBlur||canGlideBlur) {
				radialBlur.Activate();
			}else {
				radialBlur.Deactivate();
			}
			
			// Runs every step, but RollingEffect only starts tweens on a change of state.
			RollingEffect(skillCtrl.IsRolling);
		}else {
			SpeedUpEffect();
			BoostEffect();
			if(glideCtrl) {
				GlideEffect();
			}
			
			if(canSuperSpeedUpShowImage||canBoostShowImage||canGlideShowImage) {
				// Any one of the three states shows the icon; otherwise it is hidden recursively.
				ScaleSpeedUpImage();
			}else {
				speedUpImage.SetActiveRecursively(false);
			}
		}
		
	}


	public void RollingEffect(bool enable) {
		if(enable) {
			if(!isRollTweenForward) {
				// The old pair is stopped so it does not keep writing trail time against the new
				// tween; both tweeners are always created together.
				if(rollTweener1!=null&&rollTweener1.IsPlaying()) {
					rollTweener1.Kill();
					rollTweener2.Kill();
				}
				// Grows each board trail's time to maxTrailTime over the fade-in duration; the
				// fade-out below shrinks it to 0.
				rollTweener1 = DOTween.To(()=>boardFrontTrail.time, (x)=>boardFrontTrail.time=x, maxTrailTime, boardTrailFadeInDuration);
				rollTweener2 = DOTween.To(()=>boardBackTrail.time, (x)=>boardBackTrail.time=x,  maxTrailTime, boardTrailFadeInDuration);
				isRollTweenForward = true;
			}
		}else {
			if(isRollTweenForward) {
				if(rollTweener1!=null&&rollTweener1.IsPlaying()) {
					rollTweener1.Kill();
					rollTweener2.Kill();
				}
				rollTweener1 = DOTween.To(()=>boardFrontTrail.time, (x)=>boardFrontTrail.time=x, 0, boardTrailFadeOutDuration);
				rollTweener2 = DOTween.To(()=>boardBackTrail.time, (x)=>boardBackTrail.time=x, 0, boardTrailFadeOutDuration);
				isRollTweenForward = false;
			}
		}
	}
	
	private void ScaleSpeedUpImage() {
		speedUpImage.SetActiveRecursively(true);
		if(speedUpImage.active) {
			// Billboards the icon by copying the camera's facing direction.
			speedUpImage.transform.forward = Camera.main.transform.forward;
			// Faster means a smaller icon: speed 10 gives 0.6, and speed 12.5 or more is held at the
			// 0.5 floor.
			scaleRatio = 1 - charCtrl.CurrForwardSpeed/25;
			scaleRatio = scaleRatio>=minScaleRatio? scaleRatio:minScaleRatio;
			speedUpImage.transform.localScale = Vector3.one*scaleRatio;
		}
	}

	private void GlideEffect() {
		if(!canShowEffect) {
			if(glideCtrl.IsGliding) {
				canGlideShowImage = true;
			}else {
				canGlideShowImage = false;
			}
			
		}else {
			if(glideCtrl.IsGliding) {
				canGlideBlur = true;
			}else {
				canGlideBlur = false;
			}
		}
	}

	private void SpeedUpEffect() {
		if(!canShowEffect) {
			if(charCtrl.shouldSuperSpeedUp) {
				canSuperSpeedUpShowImage = true;
			}else {
				canSuperSpeedUpShowImage = false;
			}
			
		}else {
			if(charCtrl.shouldSuperSpeedUp) {
				canSuperSpeedUpBlur = true;
			}else {
				canSuperSpeedUpBlur = false;
			}
		}
	}

	private void BoostEffect() {
		if(!canShowEffect) {
			if(charCtrl.shouldBoost) {
				canBoostShowImage = true;
			}else {
				canBoostShowImage = false;
			}
			
		}else {
			if(charCtrl.shouldBoost) {
				// The blur flag is set only when boost turns on or off, not every step, and the
				// hand trails grow to 0.3 seconds.
				if(!isBoostTweenForward) {
					canBoostBlur = true;
					if(boostTweener1!=null&&boostTweener1.IsPlaying()) {
						boostTweener1.Kill();
						boostTweener2.Kill();
					}
					boostTweener1 = DOTween.To(()=>leftHandTrail.time, (x)=>leftHandTrail.time=x, 0.3f, boardTrailFadeInDuration);
					boostTweener2 = DOTween.To(()=>rightHandTrail.time, (x)=>rightHandTrail.time=x,  0.3f, boardTrailFadeInDuration);
					isBoostTweenForward = true;
				}
			}else {
				if(isBoostTweenForward) {
					canBoostBlur = false;

					if(boostTweener1!=null&&boostTweener1.IsPlaying()) {
						boostTweener1.Kill();
						boostTweener2.Kill();
					}
					boostTweener1 = DOTween.To(()=>leftHandTrail.time, (x)=>leftHandTrail.time=x, 0, boardTrailFadeOutDuration);
					boostTweener2 = DOTween.To(()=>rightHandTrail.time, (x)=>rightHandTrail.time=x, 0, boardTrailFadeOutDuration);
					isBoostTweenForward = false;
				}
			}
		}
	}

	private void CalcSkidmarks() {
		// No marks are drawn, and skidIdx is left untouched, while the character has no main
		// state.
		if(charContainer.CurrMainState == CharacterContainer.MainState.None) {
			return;
		}

		if(charCtrl.IsGrounded()&&!charContainer.charAnimCtrl.cancelingSlowDown) {
			//It's on the ground, check where
			if(Physics.Raycast(boardMid.transform.position, Vector3.down, 
			                   out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Racetrack"))) {
				
				//Don't draw if too far from ground
				if(Vector3.Distance(boardMid.transform.position, hit.point) > 0.3f) {
					skidIdx = -1;
					return;
				}
				
				prevPoint = skidmarkPoint;
				skidmarkPoint = hit.point;
				// A board that moved less than 0.001 since the last step adds no segment.
				if(Vector3.Distance(prevPoint, skidmarkPoint) < 0.001f) {
					skidIdx = -1;
					return;
				}
				skidmarkNormal = hit.normal;
				intensity = 1.0f;
				angle = CalcAngle(skidmarkNormal);
				
				//Don't draw on extreme angles
				if(Mathf.Abs(angle) > 15.0f) {
					Physics.Raycast(boardHead.transform.position, Vector3.down, 
					                   out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Racetrack"));
					Vector3 head = hit.point;
					Vector3 headNormal = hit.normal;
					Physics.Raycast(boardTail.transform.position, Vector3.down, 
					                out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Racetrack"));
					Vector3 tail = hit.point;
					Vector3 tailNormal = hit.normal;
					
					// A negative angle swaps head and tail, so the pair order follows the sign of
					// the board's angle.
					if(angle < 0) {
						//Swap points
						Vector3 t = head;
						head = tail;
						tail = t;
						
						//Swap normals
						t = headNormal;
						headNormal = tailNormal;
						tailNormal = t;
					}
					
					skidIdx = skidmarks.AddSkidMark(
						skidmarkPoint, head, tail, headNormal, tailNormal,
						charCtrl.GetComponent<Rigidbody>().velocity, intensity, skidIdx);
				} else {
					// The flat case always resets the mark width to 0.3 before adding.
					skidmarks.markWidth = 0.3f;
					skidIdx = skidmarks.AddSkidMark(
					    skidmarkPoint, skidmarkNormal, charCtrl.GetComponent<Rigidbody>().velocity, intensity, skidIdx);
				}
			} else {
				skidIdx = -1;
			}
		} else {
			//It's off the ground
			skidIdx = -1;
		}
	}

	private float CalcAngle(Vector3 normal) {
		// Signed angle between the tail-to-head board axis and the body's velocity, measured
		// around the ground normal.
		return Math3d.AngleAroundAxis(boardHead.transform.position - boardTail.transform.position, charCtrl.GetComponent<Rigidbody>().velocity, normal);
	}
	private void CalcSkidSmoke() {
		if (charContainer != null && charContainer.charMachine != null) {
			if (charContainer.CurrMainState != CharacterContainer.MainState.OnGround) {
				return;
			}
			// The rigidbody's velocity, in local space.
			vel = charCtrl.transform.InverseTransformDirection (charCtrl.GetComponent<Rigidbody> ().velocity);
			vel.z = 0f;
			// Emit point: the last ground point shifted by the mid-to-tail board offset, raised
			// 0.1 along the character's up axis, plus up to 0.1 of random jitter on each axis.
			pos = skidmarkPoint + ( boardTail.transform.position - boardMid.transform.position ) + charCtrl.transform.up * 0.1f + new Vector3( Random.Range(-0.1f,0.1f), Random.Range(-0.1f,0.1f), Random.Range(-0.1f,0.1f) );
			float velocity = charCtrl.GetComponent<Rigidbody> ().velocity.magnitude;
			skidSmokeLegacy.maxSize = smokeSizeCurve.Evaluate(velocity);
			// Particle size varies between two-thirds of the maximum and the maximum.
			skidSmokeLegacy.minSize = skidSmokeLegacy.maxSize *.67f;
			if(charContainer.CurrChildState == CharacterContainer.ChildState.MoveForward || charContainer.CurrChildState == CharacterContainer.ChildState.Landing) {
				vel.y = upVel;
				vel = charCtrl.transform.TransformDirection(vel);
				skidSmokeLegacy.Emit( pos , vel * ratio, Random.Range(skidSmokeLegacy.minSize,skidSmokeLegacy.maxSize), Random.Range(skidSmokeLegacy.minEnergy,skidSmokeLegacy.maxEnergy), Color.white );
			} else if(charContainer.CurrChildState == CharacterContainer.ChildState.TurnLeft) {
				vel.y = upVel;
				// Turns push smoke sideways at twice the upward speed, for example upVel 1 gives
				// local (2, 1, 0) before scaling by ratio; TurnRight mirrors x.
				vel.x = upVel*2;
				vel = charCtrl.transform.TransformDirection(vel);
				skidSmokeLegacy.Emit( pos , vel * ratio, Random.Range(skidSmokeLegacy.minSize,skidSmokeLegacy.maxSize), Random.Range(skidSmokeLegacy.minEnergy,skidSmokeLegacy.maxEnergy), Color.white );
			} else if(charContainer.CurrChildState == CharacterContainer.ChildState.TurnRight) {
				vel.y = upVel;
				vel.x = -upVel*2;
				vel = charCtrl.transform.TransformDirection(vel);
				skidSmokeLegacy.Emit( pos , vel * ratio, Random.Range(skidSmokeLegacy.minSize,skidSmokeLegacy.maxSize), Random.Range(skidSmokeLegacy.minEnergy,skidSmokeLegacy.maxEnergy), Color.white );
			}
		}
	}
}
