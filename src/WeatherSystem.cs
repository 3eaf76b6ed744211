/*
 * WeatherSystem picks sunny or cloudy once at start. It adds a skybox renderer with the matching
 * material to the racetrack's "skybox" child. Cloudy weather also spawns a snow effect and linear
 * fog, but only on higher performance tiers.
 */
using UnityEngine;

/// <summary>
/// 天气系统
/// </summary>
public class  WeatherSystem: MonoBehaviour
{
	public Weather weather;
	public enum Weather
	{
		Sunny,
		Cloudy
	}
	private Transform skybox;
	string snowEffectPrefabPath = "Effects/SnowEffect";
	// Use this for initialization
	void Start ()
	{
		skybox = MainSceneContainer.Instance.racetrackManager.transform.Find ("skybox");
		InitWeather ();
	}
	
	
	private void InitWeather ()
	{
		// Values below 0.3 from a uniform draw make roughly 30% of starts cloudy.
		float rand = UnityEngine.Random.Range (0f, 1f);
		Weather weather = Weather.Sunny;
		if (rand < 0.3f)
		{
			weather = Weather.Cloudy;
		}
		
		if (weather == Weather.Cloudy)
		{
			//天空盒
			if (skybox)
			{
				MeshRenderer renderer = skybox.gameObject.AddComponent <MeshRenderer > ();
				renderer.material = Resources.Load ("Models/Racetrack/SkyboxMat/mat_skybox_cloudy") as Material;
			}
			
			// On the lower tiers the cloudy skybox is still applied, but fog is turned off and no
			// snow is spawned.
			if (PerformManager.IsLowPerform () || 
				PerformManager.IsWorstPerform () || 
				PerformManager.IsUnderMiddlePerform ())
			{
				RenderSettings.fog = false;
				return;
			}
			//大气效果
			GameObject snow = Instantiate (Resources.Load (snowEffectPrefabPath)) as GameObject;
			// Fog settings are applied only when the snow prefab loaded and instantiated.
			// Otherwise the fog state is left as it was.
			if (snow)
			{
				snow.transform.position = Vector3.zero;
				RenderSettings.fog = true;
				RenderSettings.fogColor = new Color (0.38f, 0.47f, 0.57f);
				RenderSettings.fogMode = FogMode.Linear;
				RenderSettings.fogDensity = 0.01f;
				RenderSettings.fogStartDistance = 1.0f;
				RenderSettings.fogEndDistance = 700.0f;
			}
			
		}
		else
		{
			RenderSettings.fog = false;
			
			//天空盒
			if (skybox)
			{
				MeshRenderer renderer = skybox.gameObject.AddComponent <MeshRenderer > ();
				renderer.material = Resources.Load ("Models/Racetrack/SkyboxMat/mat_skybox_sunny") as Material;
			}
		}
	}
}
