using System;
using UnityEngine;

/// <summary>
/// The main menu's first screen: its slot button, and the time left of the limited-time offer.
/// </summary>
public class BeginningUIController : MonoBehaviour
{
	public UIButton slotButton;

	/// <summary>
	/// Time until the limited-time offer ends; negative once it has ended.
	/// </summary>
	public TimeSpan GetTimeLeft()
	{
		return GameData.Instance.settingData.limitedTimeOfferEndTime - DateTime.Now;
	}
}
