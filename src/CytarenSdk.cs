using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The ad SDK facade. The channel (CurrentSdkType) and the no-ads switch come from the SDK setting,
/// the JSON text Resources/Config/SdkInfo (see SdkInfo). Requests go to the current channel's helper
/// (Ersansan, Momoyu, MengGongChang) or straight to the native side. Lives on a kept GameObject named
/// "CytarenSdk", which the native side reports to (video loading and completion).
/// </summary>
public class CytarenSdk : MonoBehaviour
{
    private const string sdkInfoPath = "Config/SdkInfo";
    private const string loadingAdPrefPath = "Ads/LoadingVideoAdsProcess";
    private const string nativeClassName = "com.cytaren.sdk.UnityBridge";

    /// <summary>
    /// Shown while a reward video loads; taken from Resources when not set on the object.
    /// </summary>
    public LoadingVideoAdsProcess loadingAdPref;

    public AdSdkType CurrentSdkType = AdSdkType.NONE;
    public bool noAd;

    /// <summary>
    /// The ad status the service gives: 1 normal, 3 under review, 4 review over (the helpers set
    /// their limits by it).
    /// </summary>
    public int serviceAdStatus = 1;

    /// <summary>
    /// Run the Ersansan / MengGongChang rate limits under another channel, for testing.
    /// </summary>
    public bool TEST_ERSANSAN;
    public bool TEST_MGC;

    /// <summary>
    /// The service's game-ad switch; when off, the helpers quit the app instead of showing an ad.
    /// </summary>
    public static bool isShowGameAd = true;

    /// <summary>
    /// Called once when the native side reports that a reward video was watched to the end.
    /// </summary>
    public static Action videoComplete;

    private static CytarenSdk _instance;
    public static CytarenSdk Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = (CytarenSdk)FindObjectOfType(typeof(CytarenSdk));
                if (!_instance)
                {
                    _instance = new GameObject("CytarenSdk").AddComponent<CytarenSdk>();
                }
            }
            return _instance;
        }
    }

    private static AndroidJavaClass _unityJo;
    /// <summary>
    /// The native bridge class.
    /// </summary>
    public static AndroidJavaClass UnityJo
    {
        get
        {
            if (_unityJo == null)
            {
                _unityJo = new AndroidJavaClass(nativeClassName);
            }
            return _unityJo;
        }
    }

    public static bool IsNoAds
    {
        get { return Instance.noAd; }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        ReadSdkInfo();
        if (!loadingAdPref)
        {
            GameObject pref = Resources.Load(loadingAdPrefPath) as GameObject;
            if (pref)
            {
                loadingAdPref = pref.GetComponent<LoadingVideoAdsProcess>();
            }
        }
    }

    private void ReadSdkInfo()
    {
        TextAsset text = Resources.Load(sdkInfoPath) as TextAsset;
        if (text == null)
        {
            Debug.LogWarning("No SDK setting at Resources/" + sdkInfoPath + ", no ad channel");
            return;
        }
        SdkInfo info = SdkInfo.toSdkInfo(JsonMapper.ToObject<Dictionary<string, object>>(text.text));
        CurrentSdkType = info.sdkType;
        noAd = info.noAd;
    }

    public static void LogD(string msg)
    {
        Debug.Log("[CytarenSdk] " + msg);
    }

    /// <summary>
    /// Off the device no ad can show, so the request is shown in the log instead.
    /// </summary>
    public static void SimAdsStatus(string adType, bool show)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.Log("[CytarenSdk] simulated " + adType + (show ? " shown" : " closed"));
        }
    }

    /// <summary>
    /// A request for channels without a helper (or that none handles): straight to the native side,
    /// on the device, with ads on; nothing without a channel.
    /// </summary>
    private static void CallNative(string adType, bool show, string method)
    {
        if (Instance.CurrentSdkType == AdSdkType.NONE)
        {
            return;
        }
        LogD(method + "(" + Instance.CurrentSdkType + ")");
        SimAdsStatus(adType, show);
        if (Application.platform == RuntimePlatform.Android && !IsNoAds)
        {
            UnityJo.CallStatic(method);
        }
    }

    public static void PlayFullVideo()
    {
        switch (Instance.CurrentSdkType)
        {
            case AdSdkType.NONE:
                break;
            case AdSdkType.MOMOYU:
                Momoyu.PlayFullVideo();
                break;
            case AdSdkType.ERSANSAN:
                Ersansan.PlayFullVideoTime();
                break;
            case AdSdkType.MGC:
                MengGongChang.PlayFullVideo();
                break;
            default:
                CallNative("FullVideo", true, "playFullVideo");
                break;
        }
    }

    /// <summary>
    /// A full-screen video within the channel's time limit.
    /// </summary>
    public static void PlayFullVideoTime()
    {
        if (Instance.CurrentSdkType == AdSdkType.ERSANSAN || Instance.TEST_ERSANSAN)
        {
            Ersansan.PlayFullVideoTime();
        }
        else if (Instance.CurrentSdkType == AdSdkType.MGC || Instance.TEST_MGC)
        {
            MengGongChang.PlayFullVideoTime();
        }
        else if (Instance.CurrentSdkType == AdSdkType.MOMOYU)
        {
            Momoyu.PlayFullVideo();
        }
        else
        {
            CallNative("FullVideo", true, "playFullVideo");
        }
    }

    public void ShowInterstitial()
    {
        switch (CurrentSdkType)
        {
            case AdSdkType.NONE:
                break;
            case AdSdkType.MOMOYU:
                Momoyu.ShowInterstitial();
                break;
            case AdSdkType.ERSANSAN:
                Ersansan.ShowInterstitial();
                break;
            case AdSdkType.MGC:
                MengGongChang.ShowInterstitial();
                break;
            default:
                CallNative("Interstitial", true, "showInterstitialAd");
                break;
        }
    }

    public void ShowCommonCheatAd()
    {
        CallNative("CommonCheat", true, "showCommonCheatAd");
    }

    public void ShowBannerBottom()
    {
        if (CurrentSdkType == AdSdkType.MOMOYU)
        {
            Momoyu.ShowBanner(0);
        }
        else
        {
            CallNative("Banner", true, "showBannerBottom");
        }
    }

    public void CloseBanner()
    {
        CallNative("Banner", false, "closeBanner");
    }

    public void ShowBigNativeBottom()
    {
        CallNative("BigNative", true, "showBigNativeBottom");
    }

    public void CloseBigNative()
    {
        CallNative("BigNative", false, "closeBigNative");
    }

    /// <summary>
    /// Sent by the native side (UnitySendMessage) when a reward video has loaded or failed to: "fail"
    /// (or "fail_cn" for the Chinese text) on a failure. The loading panel shows for a second.
    /// </summary>
    public void OnVideoLoadResult(string result)
    {
        if (!loadingAdPref)
        {
            LogD("No loading panel for the video");
            return;
        }
        bool isFail = result != null && result.StartsWith("fail");
        LoadingVideoAdsProcess.Instance.ResetLoadingHint();
        LoadingVideoAdsProcess.Instance.ProcessLoadingResult(isFail, result == "fail_cn");
    }

    /// <summary>
    /// Sent by the native side when a reward video was watched to the end: the waiting callback gets
    /// it once.
    /// </summary>
    public void OnVideoComplete(string msg)
    {
        Action complete = videoComplete;
        videoComplete = null;
        if (complete != null)
        {
            complete();
        }
    }
}
