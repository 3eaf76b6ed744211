/*
 * Jump button for the player character, built on NGUI. On the ground, a press starts a pre-jump
 * and the release performs the jump; in the air, a press starts the front grab trick and the
 * release ends it. isPressed pairs each press with its release and blocks repeat presses, and
 * SetPressed lets guide code set it directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class JumpBtn : UIButton {

    CharacterContainer charCtnr;

    public UISprite pressingSprite;
    bool isPressed = false;
    void Awake()
    {
        // Setting both tints to white keeps hovering and pressing from recoloring the button; only
        // the disabled state darkens it.
        hover = Color.white;
        pressed = Color.white;
        disabledColor = Color.black;
    }
    void Start()
    {
        // The container is looked up by the fixed name Player, so this button only ever drives
        // that character.
        charCtnr = MainSceneContainer.Instance.GetCharContainer("Player");
        if (!pressingSprite)
        {
            pressingSprite = transform.Find("sptPressed").GetComponent<UISprite>();
        }
        pressingSprite.enabled = false;
    }
	// Update is called once per frame
	void FixedUpdate () {
	}

    #region 给指引使用
    public void SetPressed(bool pressed)
    {
        this.isPressed = pressed;
    }
    #endregion

    public void OnPress(bool pressed)
    {
        pressingSprite.enabled = pressed;
        if (pressed)
        {
            if (charCtnr.CurrMainState == CharacterContainer.MainState.OnGround)
            {
                // Without this check, a second press event would restart the pre-jump before the
                // button is released.
                if (!isPressed)
                {
                    isPressed = true;

                    //进行预跳
                    charCtnr.charCtrl.PreJump();
                }
            }
            else if (charCtnr.CurrMainState == CharacterContainer.MainState.InAir)
            {
                // CanRoll is set before OnGrabFront is called, in both the press and the release
                // branch.
                if(!isPressed)
                {
                    //进行特技
                    isPressed = true;
                    MainSceneContainer.Instance.GetCharContainer("Player").skillCtrl.CanRoll = true;
                    MainSceneContainer.Instance.GetCharContainer("Player").skillCtrl.OnGrabFront(true);
                    return;
                }
            }
        }
        else
        {
            // isPressed is shared by both states, so the release acts according to the state at
            // release time; for example, a press in the air followed by a release after landing
            // ends up calling Jump.
            if (isPressed && charCtnr.CurrMainState == CharacterContainer.MainState.OnGround)
            {
                //进行跳跃
                charCtnr.charCtrl.Jump();
                isPressed = false;
            }
            else if (charCtnr.CurrMainState == CharacterContainer.MainState.InAir)
            {
                if (isPressed)
                {
                    isPressed = false;
                    MainSceneContainer.Instance.GetCharContainer("Player").skillCtrl.CanRoll = true;
                    MainSceneContainer.Instance.GetCharContainer("Player").skillCtrl.OnGrabFront(false);
                }

            }
        }
    }
}
