using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's navigator. It follows the racetrack's track points (the same groups the AI racers
/// use) and, while wrong-way checking is on (CheckWrongWayTriggerer zones switch it), flags
/// charCtrl.isWrongWay when the player on the ground faces back along the track; MCharacterController
/// then holds the player to its wrong-way speed until it turns round.
/// </summary>
public class PlayerNavi : MonoBehaviour
{
	/// <summary>
	/// Set once the player crosses the finish; no checking after that.
	/// </summary>
	public bool isFinished;

	/// <summary>
	/// Facing more than this many degrees (horizontally) away from the track direction is wrong way.
	/// </summary>
	public float wrongWayAngle = 100f;

	/// <summary>
	/// The track points followed now, and their group in RaceTrackManager.AiTrackPointsGroups.
	/// </summary>
	public List<Vector3> trackPoints;
	public int trackPointsGroupIdx;

	private bool isCheckingWrongWay;
	private CharacterContainer charContainer;

	void Start()
	{
		Init();
	}

	public void Init()
	{
		isFinished = false;
		isCheckingWrongWay = false;
		SetWrongWay(false);
		trackPointsGroupIdx = 0;
		LoadTrackPoints();
	}

	public void SetCheckWrongWay(bool check)
	{
		isCheckingWrongWay = check;
		if (!check)
		{
			SetWrongWay(false);
		}
	}

	/// <summary>
	/// Moves to the next track points group (a fork in the track), wrapping round; with one group it
	/// stays on it.
	/// </summary>
	public void SwitchTrackPoints()
	{
		List<List<Vector3>> groups = Groups();
		if (groups != null && groups.Count > 1)
		{
			trackPointsGroupIdx = (trackPointsGroupIdx + 1) % groups.Count;
		}
		LoadTrackPoints();
	}

	void FixedUpdate()
	{
		if (isFinished || !isCheckingWrongWay)
		{
			SetWrongWay(false);
			return;
		}
		if (!Container() || Container().CurrMainState != CharacterContainer.MainState.OnGround)
		{
			// In the air the last verdict stands.
			return;
		}
		if (trackPoints == null || trackPoints.Count < 2)
		{
			return;
		}
		Vector3 trackDir = TrackDirectionAt(transform.position);
		Vector3 facing = transform.forward;
		trackDir.y = 0f;
		facing.y = 0f;
		SetWrongWay(Vector3.Angle(facing, trackDir) > wrongWayAngle);
	}

	/// <summary>
	/// The direction of the track segment nearest to pos.
	/// </summary>
	private Vector3 TrackDirectionAt(Vector3 pos)
	{
		float minSqrDist = float.MaxValue;
		Vector3 dir = trackPoints[1] - trackPoints[0];
		for (int i = 0; i < trackPoints.Count - 1; i++)
		{
			Vector3 a = trackPoints[i];
			Vector3 ab = trackPoints[i + 1] - a;
			float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(pos - a, ab) / ab.sqrMagnitude) : 0f;
			float sqrDist = (pos - (a + ab * t)).sqrMagnitude;
			if (sqrDist < minSqrDist)
			{
				minSqrDist = sqrDist;
				dir = ab;
			}
		}
		return dir;
	}

	private void LoadTrackPoints()
	{
		List<List<Vector3>> groups = Groups();
		trackPoints = (groups != null && trackPointsGroupIdx < groups.Count) ? groups[trackPointsGroupIdx] : null;
	}

	private List<List<Vector3>> Groups()
	{
		RaceTrackManager racetrackManager = MainSceneContainer.Instance.racetrackManager;
		return racetrackManager ? racetrackManager.AiTrackPointsGroups : null;
	}

	private CharacterContainer Container()
	{
		if (!charContainer)
		{
			charContainer = GetComponent<CharacterContainer>();
		}
		return charContainer;
	}

	private void SetWrongWay(bool wrongWay)
	{
		if (Container() && Container().charCtrl)
		{
			Container().charCtrl.isWrongWay = wrongWay;
		}
	}
}
