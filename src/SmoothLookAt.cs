/*
 * Turns this object toward a target after other updates, either by damped rotation or by snapping
 * toward it while easing an alpha value by distance.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At CS")]
public class SmoothLookAt : MonoBehaviour 
{
	public Transform target;
	public float damping = 6.0F;
	public bool smooth = true;
	public float minDistance = 10;
	public string property = string.Empty;
		
	private Color color;
	private float alpha = 1;
	private Transform _myTransform;
	
	void Awake() 
	{
		_myTransform = transform;
	}
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void LateUpdate()
	{
		if( target ) {
			if (smooth) {
			// Look at and dampen the rotation
					Quaternion rotation = Quaternion.LookRotation(target.position - _myTransform.position);
					// Slerp moves deltaTime*damping of the remaining angle, so at 60 fps with
					// damping 6 that is 0.1 per frame.
					_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
			} else
			{
				// Just lookat
				_myTransform.rotation = Quaternion.FromToRotation(-Vector3.forward, (new Vector3(target.position.x, target.position.y, target.position.z) - _myTransform.position).normalized);
				float distanceToPlayer = Vector3.Distance(target.position, _myTransform.position);
				// Closer than minDistance eases alpha toward 0, otherwise toward 1.
				if (distanceToPlayer < minDistance) {
					alpha = Mathf.Lerp(alpha, 0, Time.deltaTime*2);
				} else 
				{
					alpha = Mathf.Lerp(alpha, 1, Time.deltaTime*2);
				}
			}
		}
	}
}
