using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageBoxPopup : PopupBase {
	[SerializeField] private UILabel Title;
	[SerializeField] private UILabel Info; //since the UIGrid didn't work cleanly, use this to position the sprite if needed
	[SerializeField] private UISprite sprite; 

	[SerializeField] private UIButton yesButton, cancelButton;

	private NMessageType messageType;
	private float WaitTime;
	private DelegateManage.NotificationDel del;
	private bool pressedYes;

	private List<GameObject> cloneObjs = new List<GameObject>();

	/// <summary>
	/// Handlers are attached only while the popup is enabled and removed in OnDisable, so reopening
	/// it does not stack extra click handlers.
	/// </summary>
	void OnEnable() {
		EventDelegate.Add (yesButton.onClick, PressYes);
		EventDelegate.Add (cancelButton.onClick, PressCancel);
	}

	void OnDisable () {
		EventDelegate.Remove (yesButton.onClick, PressYes);
		EventDelegate.Remove (cancelButton.onClick, PressCancel);
	}

	/// <summary>
	/// The OK callback runs here, after the closing tween, and is then cleared so a later close
	/// cannot fire it again.
	/// </summary>
	protected override void TweenOver() {
		dimmer.gameObject.SetActive (false);

		if( tweener.tweenGroup == 1) // handle disappear tween
		{	
			EventDelegate.Remove(tweener.onFinished, TweenOver);
		}

		//Check if need to call back.
		if(pressedYes && del != null) {
			del();
		}
		del = null;
		pressedYes = false;


		// Clear the icon clones so the next notification starts with no leftover icons.
		foreach(GameObject temp in cloneObjs){
			Destroy(temp);
		}
		cloneObjs.Clear();
	}
	
	/// <summary>
	/// With no sprite names, only the plain text is shown. Otherwise both lists are comma-separated
	/// and matched by index, so infos needs at least as many entries as spriteNames.
	/// </summary>
	private void InitContent(string spriteNames, string infos){
		if(string.IsNullOrEmpty(spriteNames)){
			Info.text = infos;
		}
		else{
			string[] sprites = spriteNames.Split(',');
			string[] texts = infos.Split(','); //already has space with the delimiter
			for(int index = 0; index < sprites.Length; index++){
				//1. Instantiate UISprite prefabs with spritename
				UISprite iconSprite = Instantiate(sprite.gameObject).GetComponent<UISprite>();
				iconSprite.transform.parent = transform;
				iconSprite.transform.localScale = Vector3.one;
				iconSprite.spriteName = sprites[index];
				iconSprite.MakePixelPerfect();
				//2. Instantiate UILabels with ontext
				UILabel iconLabel = Instantiate(Info.gameObject).GetComponent<UILabel>();
				iconLabel.transform.parent = iconSprite.transform;
				iconLabel.transform.localScale = Vector3.one;
				iconLabel.text = texts[index];
				//3. Position the sprites by calcualting total width and half of each width
				float spaceBetweenEachOther = 10;
				// Centres the row on x = 0. With three icons 50 wide plus 10 spacing, the x
				// positions are -60, 0 and 60.
				float localx = (index+1-(sprites.Length+1)/2f) * (iconSprite.width + spaceBetweenEachOther);
				iconSprite.transform.localPosition = new Vector3(localx, 0, 0);
				// Places the caption just below the icon: half the icon's height plus half the
				// label's height.
				iconLabel.transform.localPosition = new Vector3(0,-(float)iconSprite.height/2-iconLabel.height/2,0);
				//4. Add to list for being able to destroy later
				cloneObjs.Add(iconSprite.gameObject);
			}
		}
	}
	//Receive "Notification" and act according to the content
	public void CallNotification(UINotificaionArgs e)
	{
		Show ();
		Title.text = e.Title;
		InitContent (e.SpriteName, e.Information);
		switch (e.NMessageType) {
		case NMessageType.NoAsk:
			WaitTime = e.WaitTime;
			StartCoroutine(NoAsk());
			break;
		case NMessageType.AskForOk:
			del = e.del;
			AskForOk();
			break;
		case NMessageType.AskForYesOrCancel:
			del = e.del;
			AskOkOrNot();
			break;
		}
	}

	/*
	 * Freeze the user's input (stay on the overlay)
	 */
	private IEnumerator NoAsk(){
		// With both buttons hidden, only the timer can close the popup, and no callback runs.
		yesButton.gameObject.SetActiveRecursively (false);
		cancelButton.gameObject.SetActiveRecursively (false);
		yield return new WaitForSeconds(WaitTime);
		Hide();
	}

	/*
	 * Ask the user to confirm the message
	 */
	private void AskForOk(){
		yesButton.gameObject.SetActiveRecursively(true);
		cancelButton.gameObject.SetActiveRecursively (false);
	}

	/*
	 * Ask the user to confirm or Refuse the Message
	 */
	private void AskOkOrNot(){
		yesButton.gameObject.SetActiveRecursively(true);
		cancelButton.gameObject.SetActiveRecursively(true);
	}

	/* 
	 * Button click event
	 */
	private void PressYes()
	{
		// The callback is not called here. TweenOver reads this flag once the popup has finished
		// closing.
		pressedYes = true;
		transform.parent.GetComponent<PopupManager> ().CloseTopPopup ();
	}
	private void PressCancel()
	{
		pressedYes = false;
		transform.parent.GetComponent<PopupManager> ().CloseTopPopup ();
	}

}
