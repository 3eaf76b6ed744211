// Stand-in for NGUI's EventDelegate (see README): a parameterless callback kept in the lists that buttons
// (UIButton.onClick) and tweens (UITweener/UIPlayTween.onFinished) run.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	/// <summary>Adds the callback unless an equal one (same target and method) is already in the list.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate del in list)
			if (del.mCallback != null && del.mCallback.Equals(callback)) return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].mCallback != null && list[i].mCallback.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs every delegate of the list in order. A callback may add or remove entries while the list runs:
	/// one removed before its turn is skipped, one added runs from the next Execute on.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (list.Contains(del)) del.Execute();
	}
}
