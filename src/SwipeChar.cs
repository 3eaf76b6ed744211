using UnityEngine;

public class SwipeChar : MonoBehaviour
{
	private GameObject charObj;
	
    public float swipeSnapyness = 0.01f;

	void OnPress (bool pressing)
	{
		if (pressing)
		{
            // The character is captured at press time, so a drag keeps turning the one selected
            // then.
            charObj = SelectSceneContainer.Instance.selectChar.GetSelectingCharObj();
		}
	}
	
	void OnDrag (Vector2 delta)
	{			
		if (charObj)
		{
	        // Rotate around the up axis by the inverted X coordinate
	        charObj.transform.RotateAroundLocal(charObj.transform.up, -delta.x * swipeSnapyness);
		}
	}
}
