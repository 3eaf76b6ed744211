/*
 * Controls the on-screen dance, left and right skill buttons plus the jump and glide buttons.
 * OnEnable and Show leave the same layout: dance, left, right and jump active, glide inactive.
 * Hide turns every button off. The enable and disable pair acts only on the three skill buttons.
 */
using UnityEngine;

public class SkillInputManager : MonoBehaviour {

    /////////////////////////
    //The ID order should not be changed.
    //[Order]
    //1. Grab Left
    //2. Grab Right
    //3. Dance
    /////////////////////////

    public enum SkillType
    {
        /// <summary>
        /// Numbering starts at 1, so GrabRight is 2 and Dance is 3; OnEnable writes these values
        /// onto the matching buttons.
        /// </summary>
        GrabLeft = 1,
        GrabRight,
        Dance,
    }

    public SkillBtn danceSkillButton;
    public SkillBtn leftSkillButton;
    public SkillBtn rightSkillButton;
    public GlideBtn glideButton;
    public JumpBtn jumpButton;

    private SkillBtn currBtn;

    public bool CanInput { get; set; }

    /// <summary>
    /// The dance button is found before skill types are assigned, so one located through
    /// "BtnDance" gets the Dance type too.
    /// </summary>
    void OnEnable(){
        // The lookup for a direct child named BtnDance runs only when the inspector slot is empty.
        if ( danceSkillButton == null )
            danceSkillButton = transform.Find("BtnDance").GetComponent<SkillBtn>();

        // The types are written again on every enable, replacing whatever value each button held
        // before.
        if ( danceSkillButton )
            danceSkillButton.skillType = SkillType.Dance;
        if ( leftSkillButton )
            leftSkillButton.skillType = SkillType.GrabLeft;
        if ( rightSkillButton )
            rightSkillButton.skillType = SkillType.GrabRight;
        
        danceSkillButton.gameObject.SetActiveRecursively(true);
        leftSkillButton.gameObject.SetActiveRecursively(true);
        rightSkillButton.gameObject.SetActiveRecursively(true);
        jumpButton.gameObject.SetActiveRecursively(true);
        
        // The glide button is optional; when it exists it always starts hidden.
        if ( glideButton )
            glideButton.gameObject.SetActiveRecursively(false);

    }
    
    internal void SetJumpPressed(bool pressed)
    {
        // Passes the pressed flag straight to the jump button.
        jumpButton.SetPressed(pressed);
    }
    
    public void Show()
    {
        danceSkillButton.gameObject.SetActiveRecursively(true);
        leftSkillButton.gameObject.SetActiveRecursively(true);
        rightSkillButton.gameObject.SetActiveRecursively(true);
        jumpButton.gameObject.SetActiveRecursively(true);

        if (glideButton)
            glideButton.gameObject.SetActiveRecursively(false);
    }

    public void Hide()
    {
        danceSkillButton.gameObject.SetActiveRecursively(false);
        leftSkillButton.gameObject.SetActiveRecursively(false);
        rightSkillButton.gameObject.SetActiveRecursively(false);
        jumpButton.gameObject.SetActiveRecursively(false);

        if (glideButton)
            glideButton.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Jump and glide are left untouched here and in SetSkillBtnDisable.
    /// </summary>
    public void SetSkillBtnEnable ()
    {
        danceSkillButton.SetEnable();
        leftSkillButton.SetEnable();
        rightSkillButton.SetEnable();
    }
    
    public void SetSkillBtnDisable ()
    {
        danceSkillButton.SetDisable();
        leftSkillButton.SetDisable();
        rightSkillButton.SetDisable();
    }
}
