using UnityEngine;

public static class RaceScene
{
	public static readonly string[] Names = { "GameScene_USA", "GameScene_Switzerland", "GameScene_Russia", "GameScene_Britain", "GameScene_Japan" };

	public static void Build()
	{
		Prefabs.Register();
	}
}
