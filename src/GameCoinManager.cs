using UnityEngine;

/// <summary>
/// The race scene's coin manager. Only its singleton is used: MainSceneContainer takes Instance when
/// no manager was assigned in the scene. Unlike TimeManager it belongs to its scene and is not kept
/// across loads.
/// </summary>
public class GameCoinManager : MonoBehaviour
{
	private static GameCoinManager _instance;
	public static GameCoinManager Instance
	{
		get
		{
			// Falls back to searching the scene, then to a new empty GameObject.
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(GameCoinManager)) as GameCoinManager;
				if (!_instance)
				{
					_instance = new GameObject("GameCoinManager").AddComponent<GameCoinManager>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		// A second copy destroys itself so only one manager stays.
		if (_instance && _instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		_instance = this;
	}
}
