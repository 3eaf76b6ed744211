using UnityEngine;

public class FacingCamera : MonoBehaviour {
	private Camera cam;
	// Use this for initialization
	void Start () {
		// Falls back to the main camera; with no camera tagged MainCamera, Update throws every
		// frame.
		if (!cam) {
			cam = Camera.main;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// LookAt points local forward at the camera.
		transform.LookAt(cam.transform.position, Vector3.up);
	}
}
