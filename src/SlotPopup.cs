/*
 * Popup that hides its award panel each time it is enabled and tells the slot machine to close
 * once the popup is hidden.
 */
using UnityEngine; using System.ComponentModel; using System.Reflection;  


public class SlotPopup : PopupBase
{
	
	[SerializeField]
	private UIButton spinButton;
	[SerializeField]
	private GameObject AwardPanel;
	[SerializeField]
	private SlotMachine slotMachine;
	
	void OnEnable()
	{
		AwardPanel.SetActiveRecursively(false);
	}

	public override void Hide ()
	{
		base.Hide ();
        slotMachine.OnClose();
		
	}
}
