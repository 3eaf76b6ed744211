/*
 * Swaps a button between its selected and unselected widgets and plays the attached UIPlayTween,
 * using tween group 10 on select and group 11 on unselect.
 */
using UnityEngine;

/// <summary>
/// 按键释放与释放的切换脚本，注意此脚本的操作是此按键与其他按键之间
/// 只允许存在一个按下状态，即在按下某个按键后，其他按键自动切换至释放状态
/// 按键的Trigger - mouse down | mouse up | click
/// </summary>
public class ChangeBtnState : MonoBehaviour {
	
	[ SerializeField] private UIWidget	selectedWidget;
	[ SerializeField] private UIWidget	unselectedWidget;
	private UIPlayTween	tweener	= null;// tween	
	
	private void OnEnable()
	{
		// Looked up again on every enable; it may be null, so each use is guarded.
		tweener = GetComponent<UIPlayTween>();
	}
	
	// on btn selected
	public void OnBtnSelected()
	{
		// Both widgets must be assigned; if either is missing, neither the visibility nor the
		// tween changes.
		if(selectedWidget && unselectedWidget)
		{
			selectedWidget.gameObject.SetActiveRecursively(true);
			unselectedWidget.gameObject.SetActiveRecursively(false);
			
			if(tweener)
			{
				tweener.tweenGroup	= 10;
				// Restarts the tweens from their beginning each time, so repeated clicks replay
				// the animation fully.
				tweener.resetOnPlay	= true;
				tweener.Play(true);
			}
		}
	}
	
	// on btn unselected
	public void OnBtnUnselected()
	{
		if(selectedWidget && unselectedWidget)
		{
			selectedWidget.gameObject.SetActiveRecursively(false);
			unselectedWidget.gameObject.SetActiveRecursively(true);
			
			// play tween anim
			if(tweener)
			{
				tweener.tweenGroup	= 11;
				tweener.resetOnPlay	= true;
				tweener.Play(true);
			}
		}
	}
}
