/*
 * Runs a one-time purchase offer. Buy starts billing for the last coin SKU unless the offer is
 * already bought. BuyCallback, for that same index, grants the "Rainbow" board, the "Yuki"
 * character and coinNum coins, marks the offer bought, closes the popup and saves. Update polls
 * the time left from the main menu and closes the popup at zero or below.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LimitedTimeOfferPopup : PopupBase
{
    public UIButton buyButton;

    /// <summary>
    /// 距离结束时间
    /// </summary>
    private TimeSpan timeLeft;
    private int coinNum = 30000;

    private void OnEnable()
    {
        // Added on enable and removed on disable, so the click handler is never registered twice.
        EventDelegate.Add(buyButton.onClick, Buy);
    }

    private void OnDisable()
    {
        EventDelegate.Remove(buyButton.onClick, Buy);
    }

    private void Buy()
    {
        if (GameData.Instance.settingData.boughtLimitedTimeOffer)
        {
            return;
        }
        AudioManager.Instance.PlayBtnSound();
        Platform.Instance.RegisterOnPurchaseListener(BuyCallback);
        // The offer is the last entry in coinSkus, and BuyCallback checks for the same index.
        Platform.Billing(Platform.coinSkus.Length - 1);
    }

    private void BuyCallback(int idx)
    {
        // Purchases for any other index that reach this listener are ignored.
        if(idx != Platform.coinSkus.Length - 1)
        {
            Debug.LogWarning("idx is not limitedTimeOffer");
            return;
        }
        // 购买皮肤：冠军之舞
        foreach (var board in GameData.Instance.playerData.boards)
        {
            // Exact name match; only the first matching board is granted.
            if (board.Name == "Rainbow")
            {
                board.OwnedByPlayer = true;
                break; ;
            }
        }

        // 购买角色：犬饲由纪
        foreach (var character in GameData.Instance.playerData.characters)
        {
            if (character.Name == "Yuki")
            {
                character.OwnedByPlayer = true;
                break; ;
            }
        }

        Platform.FlurryLog_BuyCoin(idx);
        CoinManager.Instance.AddCoin(coinNum, true);
        GameData.Instance.settingData.boughtLimitedTimeOffer = true;
        this.transform.parent.GetComponent<PopupManager>().ClosePopup(this);
        GameData.Instance.Save();
    }

    private void RefreshTimeLeftLabel()
    {
        if(timeLeft.TotalSeconds <= 0)
        {
            this.transform.parent.GetComponent<PopupManager>().ClosePopup(this);
        }
    }

    void Update()
    {
        var temp = MainMenuSceneMgr.Instance.beginningUiCtrl.GetTimeLeft();
        // The label refresh and close check run only when the value has changed.
        if (!temp.Equals(timeLeft))
        {
            timeLeft = temp;
            RefreshTimeLeftLabel();
        }
    }
}
