/// <summary>
/// Holds settings and progress values, with first-run defaults set by the field initializers:
/// music, sound, notifications and stick control on, two target turns, and the first-open flag set.
/// It also exposes a static prefsKey of "SettingData".
/// </summary>
public class SettingData : RWData {
    public bool musicOn = true;
    public bool soundOn = true;
    public bool notification = true;

    /// <summary>
    /// 目标周数，为2时为两个内环
    /// </summary>
    public int targetWholeTurns = 2;
    public bool isStick = true;

    public bool useAcceleration;
    public int tutorialProgress;
    public bool isFirstOpenGame = true;

    public bool isInGameTutorialOver;
    public bool isTutorialOver;
    public bool isRatingShown;
    public int loadingTipId;
    public int talkingId;
    public bool isTipLimitedTime;
    public bool isMoreGamesShown;
    public bool firstPay;
    public bool canShowFPS;

    public bool boughtLimitedTimeOffer;
    public System.DateTime limitedTimeOfferEndTime;

    public bool isLowPerformLevelConfigured;

    public int openGameCnt;

    public static readonly string prefsKey = "SettingData";
}
