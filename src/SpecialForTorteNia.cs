/*
 * Removes its game object at start when PerformManager.IsWorstPerform returns true.
 */
using UnityEngine;

public class SpecialForTorteNia : MonoBehaviour {
	// Use this for initialization
	void Start () {
        if (PerformManager.IsWorstPerform())
        {
            Destroy(gameObject);
            return;
        }
	}
}
