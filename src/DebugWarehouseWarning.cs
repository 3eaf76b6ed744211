using UnityEngine;

public class DebugWarehouseWarning : MonoBehaviour {
	void OnClick() {
		long l = System.Convert.ToInt32 (transform.parent.Find ("Label").GetComponent<UILabel> ().text);
		Debug.LogWarning (l);

		if (l > 0) {
			// Adds the difference so Coin becomes l: 500 coins, label 800 adds 300.
			CoinManager.Instance.AddCoin ((int)(l - CoinManager.Instance.Coin), true);
		}
	}
}
