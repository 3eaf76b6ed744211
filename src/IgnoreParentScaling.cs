/*
 * Every frame, assigns the transform's local scale its current value.
 */
using UnityEngine;

public class IgnoreParentScaling : MonoBehaviour {
    private void Update() {
        transform.localScale = transform.localScale;
    }
}
