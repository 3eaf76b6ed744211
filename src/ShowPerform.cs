using UnityEngine;

public class ShowPerform : MonoBehaviour {

	public UILabel label;

	// Use this for initialization
	void Start () {
        // Performance values are shown only after PerformManager has set them; otherwise the label
        // says so.
        if (PerformManager.isInited)
        {
            label.text = string.Format("Perform:{0}, Quality:{1}\nApi Level:{2}", PerformManager.performance, QualitySettings.GetQualityLevel(), Platform.GetSDKVersion());
        }
        else
        {
            label.text = "Perform not inited.";
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
