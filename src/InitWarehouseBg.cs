/*
 * When enabled, limits this object's camera, if it has one, to the WarehouseBgUI layer and moves
 * this object and its child transforms onto that layer.
 */
using UnityEngine;

public class InitWarehouseBg : MonoBehaviour {

    void OnEnable()
    {
        Camera thisCamera = GetComponent<Camera>();
        if (thisCamera)
        {
            // A culling mask is a bit set, so shifting 1 by the layer index makes the camera draw
            // that single layer.
            thisCamera.cullingMask = 1 << LayerMask.NameToLayer("WarehouseBgUI");
        }
        Debug.LogWarning(GetComponentsInChildren<Transform>().Length);
        foreach (Transform trans in GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = LayerMask.NameToLayer("WarehouseBgUI");
        }
    }
}
