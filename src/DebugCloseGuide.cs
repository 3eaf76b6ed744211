/*
 * On click, finds any GuideManager in the scene and, if found, calls SetGuideOver.
 */
using UnityEngine;

public class DebugCloseGuide : MonoBehaviour {
	void OnClick() {
		GuideManager g = FindObjectOfType (typeof(GuideManager)) as GuideManager;

		if (g) {
			g.SetGuideOver ();
		}
	}
}
