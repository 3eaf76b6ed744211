using UnityEngine;

public class TopPanelUIInit : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Puts this object and its children on the "TopPanel" layer once, at Start.
		NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("TopPanel"));
	}
}
