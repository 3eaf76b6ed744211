/*
 * Popup shown after the clearing tutorial. Its back button plays a click sound, lifts the saved
 * highest level id to at least 2, and hides the feature view that Show turned on. It then switches
 * to the selection scene. The handler is attached only while the popup is enabled.
 */
using UnityEngine;

public class ClearingTutorialPopup : PopupBase
{
    public UIButton backButton;

    void OnEnable()
    {
        EventDelegate.Add(backButton.onClick, GoBack);
    }

    void OnDisable()
    {
        EventDelegate.Remove(backButton.onClick, GoBack);
    }

    void GoBack()
    {
        AudioManager.Instance.PlayBtnSound();

        // The value is only raised, never lowered, and it is saved only when it changes.
        if (GameData.Instance.playerData.highestLevelId < 2)
        {
            GameData.Instance.playerData.highestLevelId = 2;
            GameData.Instance.playerData.Save(PlayerData.prefsKey);
        }

        Platform.HideFeatureViewInGame();
        
        SceneManager.SwitchToSelecting();
    }

    public override void Show()
    {
        base.Show();
        Platform.ShowFeatureViewInGame();
    }

    public override void Hide()
    {
        base.Hide();
        Debug.LogWarning("Close Clearing Tutorial");
    }



}
