/*
 * A UI button that shows a pressed sprite while held and passes its press state to the player's
 * input controller as glide-up input, logging the level id once per instance on first press.
 */
using UnityEngine;

public class GlideBtn : MonoBehaviour {

	CharacterContainer charCtnr;
	public UISprite pressingSprite;

	bool isPressed = false;

	bool flurryLoged;

	// Use this for initialization
	void Start () {
		charCtnr = MainSceneContainer.Instance.GetCharContainer("Player");
		pressingSprite.enabled = false;
	}

	void OnDisable() {
		// Releasing on disable stops glide input from staying held while the button is hidden.
		OnPress (false);
	}


	public void SetPressed(bool pressed) {
		isPressed = pressed;
	}

	public void OnPress(bool pressed) {
		pressingSprite.enabled = pressed;

		if (!charCtnr) {
			charCtnr = MainSceneContainer.Instance.GetCharContainer("Player");
		}

		charCtnr.inputCtrl.GlideUpPressing = pressed;


		if (!flurryLoged) {
			flurryLoged = true;
			Platform.FlurryLog_LevelUseGlider(MainSceneContainer.Instance.levelInfo.level_id);
		}
	}
}
