/*
 * An exit-confirmation popup. Yes quits the app, Cancel hides the small full-screen ad and closes
 * the top popup, and More Games opens the platform's game list. Show uses the spread-out ad layout
 * when an ad is ready, otherwise the compact layout. The platform's ad-closed listener also
 * switches the popup back to the compact layout.
 */
using UnityEngine;

public class ExitAppPopup : PopupBase {
	public UILabel debugLabel;
	public UILabel titleLabel;
	public UIButton yesButton;
	public UIButton cancelButton;
	public UIButton moreGameButton;

	void OnEnable () {
		// Added in OnEnable and removed in OnDisable, so the button handlers are live only while
		// the popup is enabled.
		EventDelegate.Add(yesButton.onClick, new EventDelegate.Callback(ExitApp));
		EventDelegate.Add (cancelButton.onClick, new EventDelegate.Callback(Cancel));
		EventDelegate.Add (moreGameButton.onClick, new EventDelegate.Callback (MoreGame));

		Platform.Instance.RegisterFullScreenExitClosedListener (new OnFullSCreenExitClosedListener (CloseAd));
	}

	void OnDisable () {
		EventDelegate.Remove(yesButton.onClick, new EventDelegate.Callback(ExitApp));
		EventDelegate.Remove (cancelButton.onClick, new EventDelegate.Callback(Cancel));
		EventDelegate.Remove (moreGameButton.onClick, new EventDelegate.Callback (MoreGame));

		Platform.Instance.UnRegisterFullScreenExitClosedListener (new OnFullSCreenExitClosedListener (CloseAd));
	}

	public override void Show ()
	{
		Debug.LogWarning ("ExitAppPopup show");
		base.Show ();

		// When the small ad is ready it is shown, and the title and buttons move apart to make
		// room for it.
		if (Platform.IsFullScreenSmallReady ()) {
			Platform.ShowFullScreenExitSmall ();
			ShowAd();
		} else {
			CloseAd();
		}
	}

	void MoreGame () {
		Platform.ShowMoreGames ();
	}

	void Cancel () {
		Platform.HideFullScreenSmall ();
		// Expects the popup's parent to carry the PopupManager that owns the popup stack.
		transform.parent.GetComponent<PopupManager> ().CloseTopPopup ();
	}

	void ExitApp () {
		Application.Quit();
	}

	void ShowAd () {
		// Ad layout puts the title at 170 and the buttons at -180, double the compact offsets of
		// 85 and -90 used by CloseAd.
		titleLabel.transform.SetLocalPositionY(170);
		yesButton.transform.SetLocalPositionY(-180);
		cancelButton.transform.SetLocalPositionY(-180);
		moreGameButton.transform.SetLocalPositionY(-180);
	}

	void CloseAd () {
		titleLabel.transform.SetLocalPositionY(85);
		yesButton.transform.SetLocalPositionY(-90);
		cancelButton.transform.SetLocalPositionY(-90);
		moreGameButton.transform.SetLocalPositionY(-90);
	}
}
