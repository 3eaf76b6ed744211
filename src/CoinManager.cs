/// <summary>
/// The player's coins, kept in the profile (GameData's PlayerData).
/// </summary>
public class CoinManager
{
	private static CoinManager _instance;
	public static CoinManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CoinManager();
			}
			return _instance;
		}
	}

	public long Coin
	{
		get { return GameData.Instance.playerData.coin; }
	}

	/// <summary>
	/// Adds num (negative takes away) and shows it on the scene's coin label; with save, the profile
	/// is saved and written to disk.
	/// </summary>
	public void AddCoin(int num, bool save)
	{
		GameData.Instance.playerData.coin += num;
		MoreCoin moreCoin = UnityEngine.Object.FindObjectOfType(typeof(MoreCoin)) as MoreCoin;
		if (moreCoin)
		{
			moreCoin.UpdateLabel(GameData.Instance.playerData.coin);
		}
		if (save)
		{
			GameData.Instance.Save();
		}
	}
}
