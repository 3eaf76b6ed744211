using UnityEngine;

public class GCManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Forces a full collection every 30th frame, which can cause periodic frame hitches.
		if (Time.frameCount%30==0) {	//Garbage collect each 30 frames
			System.GC.Collect();
		}
	}
}
