using UnityEngine;

public static class SelectScene
{
	public static void Build()
	{
		Prefabs.Register();
	}
}
