/*
 * test logs real time at start and on each click, and each click clones this GameObject along with
 * this component.
 */
using UnityEngine;

public class  test: MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		Debug.LogWarning (Time.realtimeSinceStartup);
	}
	
	
	void OnClick ()
	{
		Debug.LogWarning (Time.realtimeSinceStartup);
		Instantiate (gameObject);
	}
}
