using UnityEngine;

/// <summary>
/// Empty test component with no behaviour.
/// </summary>
public class Test1 : MonoBehaviour {	
	public Test1()
    {
		
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
