using UnityEngine;

public class MoreCoin : MonoBehaviour {
    public UILabel coinLabel;
	
	void Awake(){
		// The coin count is read here; CoinManager.AddCoin pushes later changes in through
		// UpdateLabel.
		UpdateLabel(GameData.Instance.playerData.coin);
	}

    private void OnClick()
    {
        AudioManager.Instance.PlayBtnSound();
        PopupManager popupManager = transform.root.Find("PopupPanel").GetComponent<PopupManager>();
        if (popupManager)
        {
            popupManager.PopupShop();
        }
    }

	public void UpdateLabel(long coin){
		coinLabel.text = coin.ToString();
	}
}
