using UnityEngine;

public class  UVScroll: MonoBehaviour
{
	
	/// <summary>
	/// Units are texture widths per second. SpeedV is never read.
	/// </summary>
	public float SpeedV = 0f;			//V轴告诉移动
	public float SpeedU = 2f;			//U轴告诉移动
	
	
	// Use this for initialization
	void Start ()
	{
		// The component removes itself on weak devices, so the texture stays still there.
		if (PerformManager.IsLowPerform () || PerformManager.IsWorstPerform ())
		{
			GameObject.Destroy (this);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		// The offset comes from absolute time rather than being accumulated, so it cannot drift.
		// It grows without bound over long sessions.
		float oHorizontalOffset = -Time.time * SpeedU;
		
		if (GetComponent <Renderer > ())
		{
			GetComponent <Renderer > ().material.mainTextureOffset = new Vector2 (oHorizontalOffset, 0f);
		}
	}
}
