/*
 * Shows one entry in the level-select list. Set stores the level's record and config, finds the
 * enclosing CenterLevelItem, and fills the preview, stars, lock and id label through Init.
 * OnEnable runs Init again only after Set has done so once. GoPlay, hooked to the go button in
 * Awake, acts only when this item or its parent is centred; it shows an ad chosen by SDK type and
 * opens the objective popup for unlocked levels.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour
{
    [SerializeField] private UISprite previewSprite;
    [SerializeField] private UIButton buyRaceButton;
    [SerializeField] private UIButton goButton;
    [SerializeField] private GameObject[] stars;
    [SerializeField] private GameObject levelLock;
    [SerializeField] private UILabel levelIdLabel;

    /// <summary>
    /// Copied from level_id and compared against the player's highest level to decide the lock.
    /// </summary>
    private int id;

    private LevelPerform levelPerform;
    private ConfigManager.LevelConfig.LevelInfo levelInfo;
    private CenterLevelItem centerOnChild;

    /// <summary>
    /// Set at the end of Init so that OnEnable before Set does not run Init without data.
    /// </summary>
    private bool inited = false;


    private void Awake()
    {
        EventDelegate.Add(goButton.onClick, GoPlay);
    }

    public void Set(LevelPerform levelPerform, ConfigManager.LevelConfig.LevelInfo levelInfo)
    {
        id = levelInfo.level_id;
        this.levelPerform = levelPerform;
        this.levelInfo = levelInfo;
        centerOnChild = NGUITools.FindInParents<CenterLevelItem>(gameObject);
        Init();
    }

    void OnEnable()
    {
        if(inited)
        {
            Init();
        }
    }

    void Init()
    {
        previewSprite.spriteName = "preview-" + levelInfo.map;
        // The id check below sets the lock again, so that check decides its final state.
        if (levelPerform.Finished)
        {
            levelLock.active = false;
        }
        foreach (var star in stars)
        {
            star.SetActive(false);
        }
        // One star per StarNum, so StarNum must not exceed the length of stars.
        for (int i = 0; i < levelPerform.StarNum; i++)
        {
            stars[i].active = true;
        }

        // 最难的关卡正在选择中
        if (id <= GameData.Instance.playerData.highestLevelId)
        {
            levelLock.active = false;

            // The item for the highest unlocked level makes itself the current selection.
            if (id == GameData.Instance.playerData.highestLevelId)
            {
                SelectSceneContainer.Instance.selectRace.SelectingLevel = levelInfo;
            }
        }
        else
        {
            levelLock.active = true;
        }

        levelIdLabel.text = id.ToString();
        levelIdLabel.MakePixelPerfect();

        inited = true;
    }

    void OnClick()
    {
        
        if (centerOnChild.centeredObject != gameObject)
        {
        }
    }

    public void BuyRace()
    {
        // 还没有slide到这个关卡的弹窗
        if (centerOnChild.centeredObject != gameObject)
        {
            return;
        }
    }

    public void GoPlay()
    {
        // With no CenterLevelItem found, this check is skipped and play goes ahead.
        if(centerOnChild && centerOnChild.centeredObject != gameObject && centerOnChild.centeredObject != gameObject.transform.parent.gameObject)
        {
            return;
        }
        // The ad runs before the unlock check below, so it also happens for locked levels.
        switch (CytarenSdk.Instance.CurrentSdkType)
        {
            case AdSdkType.NONE:
                break;
            case AdSdkType.OPPO:
                CytarenSdk.Instance.ShowCommonCheatAd();
                break;
            case AdSdkType.VIVO:
                CytarenSdk.Instance.ShowInterstitial();
                break;
            case AdSdkType.MI:
                break;
            case AdSdkType.HUAWEI:
                break;
            case AdSdkType.PANGOLIN:
                break;
            case AdSdkType.MOMOYU:
                CytarenSdk.PlayFullVideo();
                break;
            case AdSdkType.ERSANSAN:
                CytarenSdk.PlayFullVideoTime();
                break;
            case AdSdkType.MGC:
                break;
            default:
                CytarenSdk.Instance.ShowInterstitial();
                break;
        }


        // 允许点击的关卡
        if (id <= GameData.Instance.playerData.highestLevelId)
        {
            AudioManager.Instance.PlayBtnSound();
            SelectSceneContainer.Instance.selectRace.SelectingLevel = levelInfo;
            SelectSceneContainer.Instance.popupManager.PopupObjective(SelectSceneContainer.Instance.GoPlay, levelInfo);
        }
    }

    public void OnSelected()
    {
    }
}
