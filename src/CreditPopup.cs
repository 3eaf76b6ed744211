/*
 * Credits popup. Its cancel button, wired only while enabled, closes the topmost popup through the
 * parent's PopupManager.
 */
using UnityEngine;

public class CreditPopup : PopupBase
{
    public UIButton cancelButton;

    void OnEnable()
    {
        EventDelegate.Add(cancelButton.onClick, Cancel);
    }

    void OnDisable()
    {
        EventDelegate.Remove(cancelButton.onClick, Cancel);
    }

    void Cancel()
    {
        // The popup's parent transform must carry a PopupManager for this call to work.
        transform.parent.GetComponent<PopupManager>().CloseTopPopup();
    }
}
