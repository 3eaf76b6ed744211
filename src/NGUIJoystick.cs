using UnityEngine;

/// <summary>
/// On-screen stick under "InputUIContainer/NguiJoystick". A press starts at the centre, drags move the
/// thumb (OnDrag deltas in screen pixels), and JoystickAxis is the thumb offset divided by radius,
/// kept inside the unit circle. Releasing, or the stick being hidden, puts it back to zero.
/// InputController reads JoystickAxis every physics step; the host may also set it directly.
/// </summary>
public class NGUIJoystick : MonoBehaviour
{
	// Drag distance, in pixels, that gives a full push.
	public float radius = 100f;

	private bool isPressed;
	private Vector2 thumbOffset = Vector2.zero;
	private Vector2 joystickAxis = Vector2.zero;

	public Vector2 JoystickAxis
	{
		get { return joystickAxis; }
		set { joystickAxis = ClampToUnit(value); }
	}

	void OnPress(bool pressed)
	{
		isPressed = pressed;
		thumbOffset = Vector2.zero;
		joystickAxis = Vector2.zero;
	}

	void OnDrag(Vector2 delta)
	{
		if (!isPressed)
		{
			return;
		}
		// The offset is held at the rim, so dragging back responds at once.
		thumbOffset = ClampToUnit((thumbOffset + delta) * (1f / radius)) * radius;
		joystickAxis = thumbOffset * (1f / radius);
	}

	void OnDisable()
	{
		OnPress(false);
	}

	private static Vector2 ClampToUnit(Vector2 v)
	{
		float magnitude = v.magnitude;
		return magnitude > 1f ? v * (1f / magnitude) : v;
	}
}
