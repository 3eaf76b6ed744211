using UnityEngine;
public class HUDFPS : MonoBehaviour {
    public	float	updateInterval	= 0.1F;
	void Start () {
		timeleft = updateInterval;
        // The setting is read only once, here; Update checks only this field.
        canShow = GameData.Instance.settingData.canShowFPS;
        if (!canShow)
            fpsLabel.text = string.Empty;
	}
	public bool canShow;
	float	accum	= 0; // FPS accumulated over the interval
	int		frames	= 0; // Frames drawn over the interval
	float	timeleft; // Left time for current interval
	float	fps;
    public UILabel fpsLabel;

	void Update () {
        if (!canShow)
            return;
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate, weighted by timeScale; at 0.02 s per frame and timeScale 1
		// that adds 50, so the average over the frames shows 50.0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0) {
			// display one fractional digit (F1 format)
			fps			= (accum/frames);
			timeleft	= updateInterval;
			accum		= 0;
			frames		= 0;
            fpsLabel.text = fps.ToString("F1");
		}
	}
}
