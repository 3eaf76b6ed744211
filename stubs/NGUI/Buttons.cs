// Stand-in for NGUI's UIButtonColor and UIButton (see README): a button tints its widget with `pressed` while it is
// pressed and runs its onClick delegates when it receives the OnClick message (sent by the host as UICamera does).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	/// <summary>The object whose widget is tinted (this object when null).</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(0.9f, 0.8f, 0.6f, 1f);
	public Color pressed = new Color(0.7f, 0.65f, 0.5f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	[System.NonSerialized] bool mHasDefault;
	[System.NonSerialized] Color mDefaultColor;

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		UIWidget widget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
		if (widget == null) return;
		if (!mHasDefault)
		{
			mHasDefault = true;
			mDefaultColor = widget.color;
		}
		widget.color = isPressed ? pressed : mDefaultColor;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
