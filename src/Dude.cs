/*
 * Each physics step eases the object toward a 2D offset from axis input or device tilt, scaled by
 * screen width.
 */
using UnityEngine;

public class Dude : MonoBehaviour {

	public bool simulateAccelerometer;
	public float lerpDuration = 0.3f;

	// Use this for initialization
	void Start () {

	}
	
	void FixedUpdate () {
		Vector3 pos = Vector3.zero;
		if( simulateAccelerometer )
		{
			pos.x = Input.GetAxis("Horizontal");
			pos.y = Input.GetAxis("Vertical");
			
		}
		else
		{
			// Tilt axes are swapped: the device's y drives x and its x drives y.
			pos.x = Input.acceleration.y;
			pos.y = Input.acceleration.x;

			// Clamped to unit length, so a tilt offset never exceeds Screen.width/10, which is 108
			// on a 1080-wide screen.
			if( pos.sqrMagnitude > 1 )
				pos.Normalize();
		}

		// lerpDuration is a fixed fraction applied every step, not a time, so the object keeps
		// closing part of the remaining gap each step.
		transform.localPosition = Vector3.Slerp(transform.localPosition, pos * Screen.width/ 10, lerpDuration);
	}
}
