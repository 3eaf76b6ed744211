/*
 * Shows pressingSprite while the object is held down and hides it on release; it starts hidden.
 */
using UnityEngine;

public class MButton : MonoBehaviour
{
    public UISprite pressingSprite;

    void Start()
    {
        pressingSprite.enabled = false;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            pressingSprite.enabled = true;
        }
        else
        {
            pressingSprite.enabled = false;
        }
    }
}
