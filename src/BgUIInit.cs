/*
 * On start, moves this object and its active descendants onto the BgUI layer.
 */
using UnityEngine;

public class BgUIInit : MonoBehaviour {
	

	void Start () {
		foreach(Transform tform in GetComponentsInChildren<Transform>()) {
			tform.gameObject.layer = LayerMask.NameToLayer("BgUI");
		}
	}

}
