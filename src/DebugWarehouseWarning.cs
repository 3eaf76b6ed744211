using UnityEngine;

public class DebugWarehouseWarning : MonoBehaviour {
	void OnClick() {
		long labelCoins = System.Convert.ToInt32 (transform.parent.Find ("Label").GetComponent<UILabel> ().text);
		Debug.LogWarning (labelCoins);

		if (labelCoins > 0) {
			// Adds the difference so Coin becomes labelCoins: 500 coins, label 800 adds 300.
			CoinManager.Instance.AddCoin ((int)(labelCoins - CoinManager.Instance.Coin), true);
		}
	}
}
