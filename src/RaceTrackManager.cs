using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The racetrack's root. startPoint is where every racer is placed (CharacterContainer.Init); each
/// entry of aiTrackPointsRoots is one path, its children in order being the points the AI racers
/// (AINavigation) and the player's wrong-way check (PlayerNavi) follow. Group 0 is the main path; a
/// second group is the alternative one. The skybox, if any, is the child named "skybox".
/// </summary>
public class RaceTrackManager : MonoBehaviour
{
	public Transform startPoint;
	public Transform[] aiTrackPointsRoots;

	private List<List<Vector3>> aiTrackPointsGroups;

	/// <summary>
	/// Read from the roots' children on first use.
	/// </summary>
	public List<List<Vector3>> AiTrackPointsGroups
	{
		get
		{
			if (aiTrackPointsGroups == null)
			{
				aiTrackPointsGroups = new List<List<Vector3>>();
				if (aiTrackPointsRoots != null)
				{
					foreach (Transform root in aiTrackPointsRoots)
					{
						if (!root)
						{
							continue;
						}
						List<Vector3> points = new List<Vector3>();
						for (int i = 0; i < root.childCount; i++)
						{
							points.Add(root.GetChild(i).position);
						}
						aiTrackPointsGroups.Add(points);
					}
				}
			}
			return aiTrackPointsGroups;
		}
	}
}
