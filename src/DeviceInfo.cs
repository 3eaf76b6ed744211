using UnityEngine;

public class DeviceInfo : MonoBehaviour {

	private string systemInfo;

	// Use this for initialization
	void Start () {
		// Runs PerformManager setup once, when this object starts.
		PerformManager.Init ();
	}
}
