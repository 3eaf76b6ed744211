using UnityEngine;

/// <summary>
/// The rider's air stunts, added to the rider model at run time (CharacterContainer sets
/// charContainer). Two kinds run while in the air (StuntSkillInAirState):
/// - stunts: the jump button grabs the board in front (OnGrabFront), the skill buttons grab left or
///   right or dance (OnSkill); a stunt plays its clip while its button is held and counts when it is
///   released or when the rider lands;
/// - rolls: the stick rolls the inner "RollContainer" object at charCtrl.rollAugularSpeed, forward
///   or back flips it, left or right spins it; releasing the stick de-rolls it back upright. A stick
///   already held at take-off does not roll until it is released or moved to another kind of roll.
/// Landing upright (LandingState) adds what the jump earned to the score (ScoreManager); falling
/// over loses it.
/// </summary>
public class SkillController : MonoBehaviour
{
	public enum RollingState
	{
		None,			// the stick is released
		RollingVert,	// the stick is forward or back: flip
		RollingHoriz,	// the stick is left or right: spin
		DeRolling,		// turning back upright after a roll
	}

	public CharacterContainer charContainer;

	// Score of a grab, plus its score per second held; score of a dance; score of each full roll.
	private const float grabScore = 30f;
	private const float grabScorePerSecond = 40f;
	private const float danceScore = 60f;
	private const float rollScore = 100f;
	// A roll within this many degrees of a full turn counts as one.
	private const float rollTolerance = 45f;
	// The layer of the air clips (CharacterAnimController), so a stunt clip replaces the air idle.
	private const int airClipLayer = 2;
	private const float stuntFadeLength = 0.2f;

	private float joystickAngle = CommonContainer.Constants.JoystickNoneAngle;
	private bool canRoll;

	private bool isRolling;
	private bool isDeRolling;
	private bool rollArmed;
	private RollingState takeoffStick;
	private RollingState rollClip;
	private float vertAngle;
	private float horizAngle;

	private string currStunt;		// SkillEnum name of the stunt held, or null
	private float currStuntTime;
	private float airScore;			// earned in this jump, paid on landing upright
	private bool landedUpright = true;

	void Awake()
	{
		// Stunt clips play on the air layer; grabs hold their last frame while held, the dance loops.
		Animation anim = GetComponent<Animation>();
		if (!anim)
		{
			return;
		}
		string[] clips = { CharacterAnimEnum.GRAB_FRONT, CharacterAnimEnum.GRAB_LEFT, CharacterAnimEnum.GRAB_RIGHT, CharacterAnimEnum.DANCE };
		foreach (string clip in clips)
		{
			AnimationState state = anim[clip];
			if (state != null)
			{
				state.layer = airClipLayer;
				state.wrapMode = clip == CharacterAnimEnum.DANCE ? WrapMode.Loop : WrapMode.ClampForever;
			}
		}
	}

	private MCharacterController charCtrl
	{
		get { return charContainer.charCtrl; }
	}

	private CharacterAnimController charAnimCtrl
	{
		get { return charContainer.charAnimCtrl; }
	}

	/// <summary>
	/// Set by the jump button in the air (a trigger for the air states to start skills); the air
	/// states clear it on entry.
	/// </summary>
	public bool CanRoll
	{
		get { return canRoll; }
		set { canRoll = value; }
	}

	/// <summary>
	/// The stick's angle from InputController: 0 forward, +90 left, -90 right, 180 back, or
	/// Constants.JoystickNoneAngle when released.
	/// </summary>
	public float JoystickAngle
	{
		get { return joystickAngle; }
		set { joystickAngle = value; }
	}

	/// <summary>
	/// True while the stick is turning the rider over.
	/// </summary>
	public bool IsRolling
	{
		get { return isRolling; }
	}

	/// <summary>
	/// DeRolling while turning back upright, otherwise the roll the stick asks for.
	/// </summary>
	public RollingState GetRollingState()
	{
		return isDeRolling ? RollingState.DeRolling : StickRolling();
	}

	private RollingState StickRolling()
	{
		if (Mathf.Abs(joystickAngle - CommonContainer.Constants.JoystickNoneAngle) < 0.01f)
		{
			return RollingState.None;
		}
		float angle = Mathf.Abs(joystickAngle);
		return (angle <= 45f || angle >= 135f) ? RollingState.RollingVert : RollingState.RollingHoriz;
	}

	#region Stunts
	/// <summary>
	/// The jump button in the air: pressed grabs the board in front, released lets go.
	/// </summary>
	public void OnGrabFront(bool pressed)
	{
		OnStunt(SkillEnum.GRAB_FRONT, pressed);
	}

	/// <summary>
	/// A skill button in the air: pressed starts its stunt (grab left, grab right or dance),
	/// released ends it.
	/// </summary>
	public void OnSkill(SkillInputManager.SkillType skillType, bool pressed)
	{
		switch (skillType)
		{
			case SkillInputManager.SkillType.GrabLeft:
				OnStunt(SkillEnum.GRAB_LEFT, pressed);
				break;
			case SkillInputManager.SkillType.GrabRight:
				OnStunt(SkillEnum.GRAB_RIGHT, pressed);
				break;
			case SkillInputManager.SkillType.Dance:
				OnStunt(SkillEnum.DANCE, pressed);
				break;
		}
	}

	private void OnStunt(string stunt, bool pressed)
	{
		if (pressed)
		{
			if (charContainer.CurrMainState != CharacterContainer.MainState.InAir)
			{
				return;
			}
			// A new stunt ends the one held.
			EndStunt(true);
			StartStunt(stunt);
		}
		else if (currStunt == stunt)
		{
			EndStunt(true);
		}
	}

	private void StartStunt(string stunt)
	{
		Animation anim = GetComponent<Animation>();
		string clip = StuntClip(stunt);
		if (stunt == SkillEnum.GRAB_RIGHT)
		{
			// A grab-right still playing backward is taken over from where it is.
			charAnimCtrl.CancelBackPlayGrabRight();
		}
		if (anim && anim[clip] != null)
		{
			anim[clip].speed = 1f;
			if (anim[clip].time >= anim[clip].length)
			{
				anim[clip].time = 0;
			}
			anim.CrossFade(clip, stuntFadeLength);
		}
		currStunt = stunt;
		currStuntTime = 0;
	}

	/// <summary>
	/// Ends the held stunt; it counts toward the jump's score when counted is true. In the air the
	/// rider goes back to its air pose (grab-right plays back).
	/// </summary>
	private void EndStunt(bool counted)
	{
		if (currStunt == null)
		{
			return;
		}
		if (counted)
		{
			airScore += currStunt == SkillEnum.DANCE ? danceScore : grabScore + grabScorePerSecond * currStuntTime;
		}
		if (charContainer.CurrMainState == CharacterContainer.MainState.InAir)
		{
			if (currStunt == SkillEnum.GRAB_RIGHT)
			{
				charAnimCtrl.BackPlayGrabRight();
			}
			else
			{
				charAnimCtrl.IdleInAir();
			}
		}
		else
		{
			Animation anim = GetComponent<Animation>();
			if (anim)
			{
				anim.Stop(StuntClip(currStunt));
			}
		}
		currStunt = null;
	}

	private static string StuntClip(string stunt)
	{
		switch (stunt)
		{
			case SkillEnum.GRAB_LEFT:
				return CharacterAnimEnum.GRAB_LEFT;
			case SkillEnum.GRAB_RIGHT:
				return CharacterAnimEnum.GRAB_RIGHT;
			case SkillEnum.DANCE:
				return CharacterAnimEnum.DANCE;
			default:
				return CharacterAnimEnum.GRAB_FRONT;
		}
	}

	/// <summary>
	/// On take-off: nothing held, nothing earned yet.
	/// </summary>
	public void PreOnStuntSkill()
	{
		currStunt = null;
		currStuntTime = 0;
		airScore = 0;
		landedUpright = true;
	}

	/// <summary>
	/// Each air step: times the held stunt.
	/// </summary>
	public void OnStuntSkill()
	{
		if (currStunt != null)
		{
			currStuntTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// On landing, after PostOnRollingSkill: a stunt still held ends, and an upright landing adds the
	/// jump's score (and so the energy) to the score manager.
	/// </summary>
	public void PostOnStuntSkill()
	{
		EndStunt(landedUpright);
		if (landedUpright && airScore > 0)
		{
			charContainer.scoreCtrl.AddStuntScore(airScore);
		}
		airScore = 0;
	}
	#endregion

	#region Rolls
	/// <summary>
	/// On take-off: no roll yet; the stick held now is remembered so it does not roll at once.
	/// </summary>
	public void PreOnRollingSkill()
	{
		isRolling = false;
		isDeRolling = false;
		rollClip = RollingState.None;
		vertAngle = 0;
		horizAngle = 0;
		takeoffStick = StickRolling();
		rollArmed = false;
	}

	/// <summary>
	/// Each air step: rolls the inner object the way the stick points, or de-rolls it once the stick
	/// is released.
	/// </summary>
	public void OnRollingSkill()
	{
		RollingState stick = StickRolling();
		if (!rollArmed && stick != takeoffStick)
		{
			rollArmed = true;
		}
		Transform inner = charCtrl.innerObj.transform;
		float step = charCtrl.rollAugularSpeed * Time.deltaTime;

		if (rollArmed && stick != RollingState.None)
		{
			Transform root = charCtrl.transform;
			if (stick == RollingState.RollingVert)
			{
				// Forward flips head first (about the rider's right), back flips the other way.
				float dir = Mathf.Abs(joystickAngle) <= 45f ? 1f : -1f;
				inner.RotateAround(inner.position, Vector3.Cross(root.up, root.forward), dir * step);
				vertAngle += dir * step;
			}
			else
			{
				// Left (positive angle) spins to the left about the rider's up.
				float dir = joystickAngle > 0 ? -1f : 1f;
				inner.RotateAround(inner.position, root.up, dir * step);
				horizAngle += dir * step;
			}
			if (rollClip != stick)
			{
				rollClip = stick;
				if (stick == RollingState.RollingVert)
				{
					charAnimCtrl.RollingVertInAir();
				}
				else
				{
					charAnimCtrl.RollingHorizInAir();
				}
			}
			isRolling = true;
			isDeRolling = false;
		}
		else if (isRolling || isDeRolling)
		{
			isRolling = false;
			isDeRolling = true;
			rollClip = RollingState.None;
			Quaternion upright = CommonContainer.Constants.InnerObjInitialRotation;
			float left = Quaternion.Angle(inner.localRotation, upright);
			if (left <= step)
			{
				inner.localRotation = upright;
				isDeRolling = false;
				// Back to the held stunt's pose, or to the air idle.
				Animation anim = GetComponent<Animation>();
				if (currStunt != null && anim && anim[StuntClip(currStunt)] != null)
				{
					anim.CrossFade(StuntClip(currStunt), stuntFadeLength);
				}
				else
				{
					charAnimCtrl.IdleInAir();
				}
			}
			else
			{
				inner.localRotation = Quaternion.Slerp(inner.localRotation, upright, step / left);
			}
		}
	}

	/// <summary>
	/// On landing: rolling stops. Landing on the board (true) counts each full flip or spin made in
	/// the jump; falling over (false) loses the whole jump's score.
	/// </summary>
	public void PostOnRollingSkill(bool landedOnBoard)
	{
		landedUpright = landedOnBoard;
		if (landedOnBoard)
		{
			airScore += rollScore * (FullTurns(vertAngle) + FullTurns(horizAngle));
		}
		isRolling = false;
		isDeRolling = false;
		rollClip = RollingState.None;
		vertAngle = 0;
		horizAngle = 0;
	}

	private static int FullTurns(float angle)
	{
		return (int)((Mathf.Abs(angle) + rollTolerance) / 360f);
	}
	#endregion
}
