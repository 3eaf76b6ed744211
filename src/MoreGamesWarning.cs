/*
 * Shows a warning sprite until the item is first clicked, then saves the shown flag under the
 * settings key so the sprite stays hidden on later starts.
 */
using UnityEngine;

public class MoreGamesWarning : MonoBehaviour {
    public GameObject warningSprite;

    void Start()
    {
        warningSprite.SetActive(!GameData.Instance.settingData.isMoreGamesShown);
    }

    private void OnClick()
    {
        if (!GameData.Instance.settingData.isMoreGamesShown)
        {
            GameData.Instance.settingData.isMoreGamesShown = true;
            GameData.Instance.settingData.Save(SettingData.prefsKey);
            warningSprite.SetActive(false);
        }
    }
}
