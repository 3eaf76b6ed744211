/*
 * Drives an energy bar made of a fill sprite, two glow sprites that mirror its fill, and a
 * lightning icon. Awake fills in any unassigned sprites from this object and its named children,
 * then empties all three fills. Start looks up the player's container. A press fires
 * energyUseCallback and tints the lightning blue only when the player has enough energy, canClick
 * is true and a callback exists. A release, or a press without enough energy, sets the tint back
 * to white. SetEnergy sets all three fills to energy/maxEnergy, tweening large changes and setting
 * small ones directly.
 */
using UnityEngine;
using DG.Tweening;

public class EnergySpriteManager : MonoBehaviour
{

	public delegate void EnergyUseCallback();
	public EnergyUseCallback energyUseCallback;

	public UISprite energySprite;
	public UISprite energyGlowOutSprite;
	public UISprite energyGlowInSprite;
	public UISprite energyLightningSprite;

	private CharacterContainer charContainer;

	Tweener energyBarTweener;

	private bool canClick = true;

	public bool CanClick {
		get {
			return canClick;
		}
		set {
			canClick = value;
		}
	}

	void Awake ()
	{

		// Falls back to this object's own sprite; the other three come from children named
		// sptGlowOut, sptGlowIn and sptLightning.
		if (!energySprite) {
			energySprite = GetComponent<UISprite> ();
		}

		if (!energyGlowOutSprite) {
			energyGlowOutSprite = transform.Find ("sptGlowOut").GetComponent<UISprite> ();
		}

		if (!energyGlowInSprite) {
			energyGlowInSprite = transform.Find ("sptGlowIn").GetComponent<UISprite> ();
		}

		if (!energyLightningSprite) {
			energyLightningSprite = transform.Find ("sptLightning").GetComponent<UISprite> ();
		}

		// Starting at zero means a first SetEnergy above 0.1 animates up from empty.
		ResetEnergySprites ();

	}

	// Use this for initialization
	void Start ()
	{
		// Set only in Start, so a press arriving before Start finds no container and only resets
		// the tint.
		charContainer = MainSceneContainer.Instance.GetCharContainer ("Player");
	}

	Color pressedColor = new Color (4 / 255.0f, 191 / 255.0f, 1.0f);
	Color unPressedColor = new Color (1f, 1f, 1f);

	void OnPress (bool pressed)
	{
		if (pressed && charContainer && charContainer.scoreCtrl.EnergyEnough ()) {

			if (canClick) {
				if (energyUseCallback != null) {			
					energyUseCallback ();
					energyLightningSprite.color = pressedColor;
				}
			}
		} else {
			energyLightningSprite.color = unPressedColor;
		}

	}

	public void SetEnergy (float energy, float maxEnergy)
	{
		if (!energySprite) {
			return;
		}

		// Example: energy 30 of maxEnergy 100 gives a fill of 0.3.
		float fillAmount = energy / maxEnergy;

		// Only one tween may drive fillAmount at a time, and a snapped value must not be
		// overwritten by one still running.
		if (energyBarTweener != null) {
			energyBarTweener.Kill ();
		}

		// Changes larger than 0.1 are tweened: going from 0.2 to 0.5 animates, while going from
		// 0.2 to 0.25 is set directly.
		if (Mathf.Abs (energySprite.fillAmount - fillAmount) > 0.1f) {

			// SetUpdate(true) runs the tween on unscaled time, so it still moves while
			// Time.timeScale is 0. The glows copy the main fill on every update.
			energyBarTweener = DOTween.To (() => energySprite.fillAmount, x => energySprite.fillAmount = x, fillAmount, 0.5f)
				.SetUpdate (true)
				.OnUpdate (() => {
				energyGlowOutSprite.fillAmount = energySprite.fillAmount;
				energyGlowInSprite.fillAmount = energySprite.fillAmount;
			});
		} else {
			energySprite.fillAmount = energy / maxEnergy;
			energyGlowOutSprite.fillAmount = energy / maxEnergy;
			energyGlowInSprite.fillAmount = energy / maxEnergy;
		}
	}

	void ResetEnergySprites ()
	{	

		energySprite.fillAmount = 0;
		energyGlowInSprite.fillAmount = 0;
		energyGlowOutSprite.fillAmount = 0;
	}
}
