using UnityEngine;
using Xunit;
using System.Reflection;
public class ScratchH
{
	[Fact]
	public void Seeds()
	{
		var s = "";
		foreach (int tier in new[]{1,5})
		for (int k = 0; k < 15; k++)
		{
			int seed = k * 7919;
			World.Start(null);
			QualitySettings.SetQualityLevel(tier);
			typeof(PerformManager).GetField("_isInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			Host.LoadScene("MainMenu");
			World.Run("frames 1");
			UnityEngine.Random.InitState(seed);
			Host.LoadScene(RaceScene.Names[0]);
			World.Run("frames 2");
			s += tier+"/"+seed + ":" + RenderSettings.fog + " " + GameObject.Find("SnowEffect(Clone)") + ";";
		}
		System.IO.File.WriteAllText("/tmp/hdata-seeds.txt", s);
	}
}
