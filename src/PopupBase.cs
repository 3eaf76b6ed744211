using UnityEngine;

/// <summary>
/// Base of the popups. A popup is a child of a PopupManager (its transform.parent) and starts
/// inactive. Show activates it with its dimmer, puts it on top of the manager's stack and plays the
/// tweener's group 0; Hide takes it off the stack and plays group 1, and when that tween finishes
/// TweenOver runs and the popup is deactivated. Without a tweener both happen at once.
/// </summary>
public class PopupBase : MonoBehaviour
{
	public GameObject dimmer;
	public UIPlayTween tweener;

	/// <summary>
	/// The disappear tween is playing; a second Hide meanwhile doesn't restart it.
	/// </summary>
	private bool hiding;

	private PopupManager Manager
	{
		get { return transform.parent ? transform.parent.GetComponent<PopupManager>() : null; }
	}

	public virtual void Show()
	{
		PopupManager manager = Manager;
		if (manager)
		{
			manager.Push(this);
		}
		gameObject.SetActive(true);
		if (dimmer)
		{
			dimmer.SetActive(true);
		}
		if (tweener)
		{
			// A hide still playing is cancelled, so its end doesn't close the popup shown again.
			EventDelegate.Remove(tweener.onFinished, TweenOver);
			EventDelegate.Remove(tweener.onFinished, HideOver);
			hiding = false;
			tweener.tweenGroup = 0;
			tweener.resetOnPlay = true;
			tweener.Play(true);
		}
	}

	public virtual void Hide()
	{
		PopupManager manager = Manager;
		if (manager)
		{
			manager.Remove(this);
		}
		if (!gameObject.active || hiding)
		{
			return;
		}
		if (tweener)
		{
			hiding = true;
			tweener.tweenGroup = 1;
			tweener.resetOnPlay = true;
			EventDelegate.Add(tweener.onFinished, TweenOver);
			EventDelegate.Add(tweener.onFinished, HideOver);
			tweener.Play(true);
		}
		else
		{
			TweenOver();
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs when the disappear tween has finished: the dimmer goes and the handler is removed.
	/// </summary>
	protected virtual void TweenOver()
	{
		if (dimmer)
		{
			dimmer.SetActive(false);
		}
		if (tweener && tweener.tweenGroup == 1)
		{
			EventDelegate.Remove(tweener.onFinished, TweenOver);
		}
	}

	private void HideOver()
	{
		EventDelegate.Remove(tweener.onFinished, HideOver);
		if (tweener.tweenGroup == 1)
		{
			hiding = false;
			gameObject.SetActive(false);
		}
	}
}
