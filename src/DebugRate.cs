/*
 * On click, has the select scene's popup manager show its rating popup.
 */
using UnityEngine;

public class DebugRate : MonoBehaviour {
	void OnClick() {
		SelectSceneContainer.Instance.popupManager.PopupRating ();
	}
}
