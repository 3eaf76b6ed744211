/*
 * When enabled, makes this object's camera draw the WarehouseFgUI and TopPanel layers and moves
 * this object and its child transforms onto WarehouseFgUI.
 */
using UnityEngine;

public class InitWarehouseFg : MonoBehaviour {

    void OnEnable()
    {
        Camera thisCamera = GetComponent<Camera>();
        if (thisCamera)
        {
            // The two shifted bits are OR-ed together so the camera draws both layers; the loop
            // below moves the children onto WarehouseFgUI only.
            thisCamera.cullingMask = (1 << LayerMask.NameToLayer("WarehouseFgUI")) | (1 << LayerMask.NameToLayer("TopPanel"));
        }
        foreach (Transform trans in GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = LayerMask.NameToLayer("WarehouseFgUI");
        }
    }
}
