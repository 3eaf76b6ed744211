/*
 * Wires its buttons when enabled and unwires them when disabled, then shows the stored music,
 * sound and stick-or-tilt settings as selected or unselected buttons. Each toggle handler flips a
 * local flag, restyles its button and passes the new value on. Music and sound go to the audio
 * manager, while stick-or-tilt is written to the settings, saved, and followed by a call telling
 * the player's input controller to update its mode. Main menu and retry set the time scale back to
 * 1 before leaving or restarting, and Hide does the same.
 */
using UnityEngine;
using System.Collections.Generic;

public class PausePopup : PopupBase
{
	[SerializeField]
	private UIButton resumeButton;
	[SerializeField]
	private UIButton mainMenuButton;
	[SerializeField]
	private UIButton retryButton;
	[SerializeField]
	private UIButton objectiveButton;

	//option
	[SerializeField]
	private UIButton musicButton;	
	[SerializeField]
	private UIButton soundButton;
	[SerializeField]
	private UIButton stickOrTiltButton;

	#region DELEGATE
	public delegate void OnResumeDelegate();
	#endregion DELEGATE
	
	#region VARIABLES
	private OnResumeDelegate onResumeDele;
	#endregion VARIABLES

	private bool musicOnSelected;
	private bool soundOnSelected;
	private bool stickOnSelected;
	private CharacterContainer charContainer;

	/// <summary>
	/// Handlers added here are removed in OnDisable, and the player's container and button states
	/// are refreshed on every enable, so setting changes made elsewhere appear when the popup opens
	/// again.
	/// </summary>
	private void OnEnable(){
		EventDelegate.Add (resumeButton.onClick, Resume);
		EventDelegate.Add (mainMenuButton.onClick, GoMainMenu);
		EventDelegate.Add (retryButton.onClick, Retry);
		EventDelegate.Add (objectiveButton.onClick, ShowObjective);

		EventDelegate.Add (musicButton.onClick, OnMusicBtnClick);
		EventDelegate.Add (soundButton.onClick, OnSoundBtnClick);
		EventDelegate.Add (stickOrTiltButton.onClick, OnStickOrTiltBtnClick);

		charContainer = MainSceneContainer.Instance.GetCharContainer ("Player");
		InitBtn ();
	}

	private void OnDisable(){
		EventDelegate.Remove (resumeButton.onClick, Resume);
		EventDelegate.Remove (mainMenuButton.onClick, GoMainMenu);
		EventDelegate.Remove (retryButton.onClick, Retry);
		EventDelegate.Remove (objectiveButton.onClick, ShowObjective);

		EventDelegate.Remove (musicButton.onClick, OnMusicBtnClick);
		EventDelegate.Remove (soundButton.onClick, OnSoundBtnClick);
		EventDelegate.Remove (stickOrTiltButton.onClick, OnStickOrTiltBtnClick);
	}	

	/// <summary>
	/// The local flags start from the saved settings, so later clicks toggle from the stored
	/// values.
	/// </summary>
	private void InitBtn(){
		BtnSelected (musicButton, GameData.Instance.settingData.musicOn);
		musicOnSelected = GameData.Instance.settingData.musicOn;

		BtnSelected (soundButton, GameData.Instance.settingData.soundOn);
		soundOnSelected = GameData.Instance.settingData.soundOn;

		BtnSelected (stickOrTiltButton, GameData.Instance.settingData.isStick);
		stickOnSelected = GameData.Instance.settingData.isStick;
	}

	private void BtnSelected(UIButton btn, bool flag){
		if (flag) {
			btn.GetComponent<ChangeBtnState> ().OnBtnSelected ();
		} else {
			btn.GetComponent<ChangeBtnState> ().OnBtnUnselected ();
		}
	}

	private void OnMusicBtnClick(){
		AudioManager.Instance.PlayBtnSound ();

		musicOnSelected = !musicOnSelected;
		BtnSelected (musicButton, musicOnSelected);

		AudioManager.Instance.UpdateMusicStatus (musicOnSelected);
	}

	private void OnSoundBtnClick(){
		AudioManager.Instance.PlayBtnSound ();
		soundOnSelected = !soundOnSelected;
		BtnSelected (soundButton, soundOnSelected);

		AudioManager.Instance.UpdateSoundStatus (soundOnSelected);
	}

	private void OnStickOrTiltBtnClick(){
		AudioManager.Instance.PlayBtnSound ();

		// Without an accelerometer the click only plays the sound and shows a toast; the flag, the
		// setting and the button stay unchanged.
		if (!SystemInfo.supportsAccelerometer) {
			Platform.ToastLong("The device do not support Accelerometer!");
			return;
		}

		stickOnSelected = !stickOnSelected;

		// Unlike music and sound, this toggle is written into settingData and saved here before
		// the input controller is told to update its mode.
		GameData.Instance.settingData.isStick = stickOnSelected;

		BtnSelected (stickOrTiltButton, stickOnSelected);

		GameData.Instance.settingData.Save(SettingData.prefsKey);

		charContainer.inputCtrl.UpdateInputMode();
	}
	
	/// <summary>
	/// Runs when the tween finishes: it hides the dimmer and, for tween group 1, detaches itself
	/// from the finished event.
	/// </summary>
	protected override void TweenOver ()
	{			
		dimmer.active = false;	
		
		if (tweener.tweenGroup == 1)
		{
			EventDelegate.Remove(tweener.onFinished, TweenOver);
		}
		
		if (onResumeDele != null)
		{
			onResumeDele();
		}
	}

	public override void Show ()
	{
		base.Show ();
		Platform.ShowFeatureViewInGame ();
	}

	public override void Hide ()
	{
		base.Hide ();
		Time.timeScale = 1;
		Platform.HideFeatureViewInGame ();
	}
	
	private void Resume(){
		AudioManager.Instance.PlayBtnSound ();
		MainSceneContainer.Instance.popupManager.CloseTopPopup();
	}
	
	private void GoMainMenu(){		
		AudioManager.Instance.PlayBtnSound ();
		Platform.HideFeatureViewInGame ();
		Time.timeScale = 1;

		SceneManager.SwitchToSelecting ();

		Platform.FlurryLog_LevelMiddleMainMenu (MainSceneContainer.Instance.levelInfo.level_id);
	}
	
	private void Retry(){
		AudioManager.Instance.PlayBtnSound ();
		// Time scale and the in-game view are reset before the level restarts, and then the popup
		// closes itself through its parent's PopupManager.
		Time.timeScale = 1f;
		Platform.HideFeatureViewInGame ();
		MainSceneContainer.Instance.Retry();
		transform.parent.GetComponent<PopupManager>().CloseTopPopup();		
		Platform.FlurryLog_LevelMiddleRetry (MainSceneContainer.Instance.levelInfo.level_id);
	}
	
	private void ShowObjective(){		
		AudioManager.Instance.PlayBtnSound ();
		transform.parent.GetComponent<PopupManager>().PopupGameObjective(CommonContainer.Scene.SelectedLevel);	
	}
}
