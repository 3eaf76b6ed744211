// The Man/Women state-machine demo's scene: one object holding BaseWorld, which makes and updates them.
using UnityEngine;

public static class DemoScene
{
	public static void Build()
	{
		new GameObject("World").AddComponent<BaseWorld>();
	}
}
