using UnityEngine;

/// <summary>
/// One of the three skill buttons (grab left, grab right, dance; SkillInputManager sets skillType).
/// The buttons are enabled while the player is in the air (InAirState) and disabled on the ground.
/// Pressing an enabled button in the air starts its stunt through the player's SkillController and
/// releasing it ends the stunt, like the jump button does with the front grab.
/// </summary>
public class SkillBtn : MonoBehaviour
{
	public SkillInputManager.SkillType skillType;
	// Shown while the button is held; optional.
	public UISprite pressingSprite;
	// Tinted grey while disabled; optional.
	public UIWidget icon;

	private bool isEnabled;
	private bool isPressed;
	private CharacterContainer charCtnr;

	void Start()
	{
		if (pressingSprite)
		{
			pressingSprite.enabled = false;
		}
		UpdateLook();
	}

	/// <summary>
	/// A hidden button lets go of its stunt.
	/// </summary>
	void OnDisable()
	{
		OnPress(false);
	}

	public void SetEnable()
	{
		isEnabled = true;
		UpdateLook();
	}

	/// <summary>
	/// Called as the player leaves the air. A stunt still held is left to the landing, which ends it
	/// (LandingState, SkillController.PostOnStuntSkill); the button only lets go.
	/// </summary>
	public void SetDisable()
	{
		isPressed = false;
		if (pressingSprite)
		{
			pressingSprite.enabled = false;
		}
		isEnabled = false;
		UpdateLook();
	}

	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (!isEnabled || isPressed)
			{
				return;
			}
			CharacterContainer player = Player();
			if (!player || player.CurrMainState != CharacterContainer.MainState.InAir)
			{
				return;
			}
			isPressed = true;
			if (pressingSprite)
			{
				pressingSprite.enabled = true;
			}
			// As with the jump button, a press in the air lets the air state start its skills.
			player.skillCtrl.CanRoll = true;
			player.skillCtrl.OnSkill(skillType, true);
		}
		else
		{
			if (!isPressed)
			{
				return;
			}
			isPressed = false;
			if (pressingSprite)
			{
				pressingSprite.enabled = false;
			}
			// The press found the player, so it is not looked up again (this also runs on teardown).
			if (charCtnr && charCtnr.skillCtrl)
			{
				charCtnr.skillCtrl.OnSkill(skillType, false);
			}
		}
	}

	private CharacterContainer Player()
	{
		if (!charCtnr)
		{
			charCtnr = MainSceneContainer.Instance.GetCharContainer("Player");
		}
		return charCtnr;
	}

	private void UpdateLook()
	{
		if (icon)
		{
			icon.color = isEnabled ? Color.white : new Color(0.5f, 0.5f, 0.5f);
		}
	}
}
