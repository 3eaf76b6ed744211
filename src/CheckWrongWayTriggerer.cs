/*
 * A track trigger that acts only when an object named "Player" leaves it. Depending on its flags,
 * it turns wrong-way checking off, swaps track points, then turns checking on.
 */
using UnityEngine;

public class CheckWrongWayTriggerer : MonoBehaviour {

	public bool isCancelCheckWrongWay;
	public bool shouldBeginCheckWrongWay;
	public bool shouldSwitchRacePoints;

	CharacterContainer charCtnr;
	string playerName = "Player";

	void Start() {
		charCtnr = MainSceneContainer.Instance.GetCharContainer(playerName);
	}

	/// <summary>
	/// Checks run in a fixed order, so a trigger with both check flags set leaves checking enabled.
	/// </summary>
	void OnTriggerExit(Collider other) {
		if (other.name == playerName) {
			if (isCancelCheckWrongWay) {
				charCtnr.playerNavi.SetCheckWrongWay(false);
			}
			if (shouldSwitchRacePoints) {
				charCtnr.playerNavi.SwitchTrackPoints();
			}
			if (shouldBeginCheckWrongWay) {
				charCtnr.playerNavi.SetCheckWrongWay(true);
			}
		}
	}


}
