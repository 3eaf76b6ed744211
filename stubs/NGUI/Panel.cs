// Stand-in for NGUI's UIPanel, UIRoot, UIScrollView, SpringPanel, UIDragScrollView and UIDragDropContainer
// (see README): they keep their settings; SpringPanel moves a panel's local position toward a target over frames.
using UnityEngine;

public class UIPanel : UIRect
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
}

public class UIRoot : MonoBehaviour
{
	/// <summary>Height of the UI in virtual pixels, whatever the screen's height.</summary>
	public int manualHeight = 720;

	/// <summary>The height the UI is laid out for: fixed-size scaling, so manualHeight.</summary>
	public int activeHeight { get { return manualHeight; } }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>Starts (or redirects) the spring of that object toward the local position pos.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	/// <summary>Closes a share 1 - e^(-strength*dt) of the remaining distance each frame (real time), then stops on the target.</summary>
	protected void Update()
	{
		Vector3 pos = transform.localPosition;
		float share = 1f - (float)System.Math.Exp(-strength * RealTime.deltaTime);
		pos = pos + (target - pos) * share;
		if ((target - pos).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	/// <summary>The scroll view that drags on this object move.</summary>
	public UIScrollView scrollView;
}

public class UIDragDropContainer : MonoBehaviour { }
