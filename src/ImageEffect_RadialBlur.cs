using UnityEngine;

/// <summary>
/// Radial (zoom) blur on the camera's first child. CharEffectsCtrl activates it while the player
/// super speeds up, boosts or glides, and deactivates it otherwise, every physics step; the strength
/// then eases toward blurStrength or back to zero at fadeSpeed per second.
/// </summary>
public class ImageEffect_RadialBlur : MonoBehaviour
{
	// Strength while active.
	public float blurStrength = 0.5f;
	// Strength change per second while easing in or out.
	public float fadeSpeed = 2f;
	// The strength applied now, between 0 and blurStrength.
	public float currStrength;
	public bool isActive;

	public void Activate()
	{
		isActive = true;
	}

	public void Deactivate()
	{
		isActive = false;
	}

	void Update()
	{
		currStrength = Mathf.MoveTowards(currStrength, isActive ? blurStrength : 0f, fadeSpeed * Time.deltaTime);
	}
}
