/*
 * Carries one notification's type, title, text, sprite name and wait time, plus a NotificationDel
 * delegate.
 */
using UnityEngine;
using static DelegateManage;

public class UINotificaionArgs:EventArgs
{
	public NotificationDel del;
	public NMessageType NMessageType
	{
		get;
		set;
	}
	public string Title
	{
		get;
		set;
	}
	public string Information
	{
		get;
		set;
	}
	public string SpriteName
	{
		get;
		set;
	}
	public float WaitTime
	{
		get;
		set;
	}
}
