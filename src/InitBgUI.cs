using UnityEngine;

public class InitBgUI : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // NGUITools.SetLayer applies the layer to this object and all of its children.
        NGUITools.SetLayer(this.gameObject, LayerMask.NameToLayer("BgUI"));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
