using System;
using UnityEngine;

/// <summary>
/// The game's bridge to the native side: store, analytics, feature view, full-screen ads, toasts and
/// the server clock. Requests go out through CytarenSdk.UnityJo on the device (only logged elsewhere);
/// the native side answers by messages (UnitySendMessage) to the kept GameObject "Platform".
/// </summary>
public class Platform : MonoBehaviour
{
    /// <summary>
    /// Store items by index; the last one is the limited-time offer.
    /// </summary>
    public static string[] coinSkus = { "coin_pack_small", "coin_pack_medium", "coin_pack_large", "limited_time_offer" };

    /// <summary>
    /// Whether the small full-screen ad was shown in this session.
    /// </summary>
    public static bool isFullScreenSmallShowed = false;

    private Action<int> onPurchase;
    private OnFullSCreenExitClosedListener onFullScreenExitClosed;

    private static Platform _instance;
    public static Platform Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = (Platform)FindObjectOfType(typeof(Platform));
                if (!_instance)
                {
                    _instance = new GameObject("Platform").AddComponent<Platform>();
                }
            }
            return _instance;
        }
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
    }

    private static void CallNative(string method, params object[] args)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            CytarenSdk.UnityJo.CallStatic(method, args);
        }
        else
        {
            Debug.Log("[Platform] " + method + "(" + string.Join(", ", args) + ")");
        }
    }

    private static T CallNative<T>(string method)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return CytarenSdk.UnityJo.CallStatic<T>(method);
        }
        return default(T);
    }

    #region Store
    /// <summary>
    /// Keeps one listener, told of the next purchase the native side reports.
    /// </summary>
    public void RegisterOnPurchaseListener(Action<int> listener)
    {
        onPurchase = listener;
    }

    /// <summary>
    /// Asks the store for coinSkus[idx]; a purchase comes back, if at all, through OnPurchaseSuccess.
    /// </summary>
    public static void Billing(int idx)
    {
        CallNative("billing", idx, coinSkus[idx]);
    }

    /// <summary>
    /// Sent by the native side when the store reports item idx paid. The kept listener is told once.
    /// </summary>
    public void OnPurchaseSuccess(string idx)
    {
        Action<int> listener = onPurchase;
        onPurchase = null;
        if (listener != null)
        {
            listener(int.Parse(idx));
        }
    }
    #endregion

    #region Full-screen ads
    public void RegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener listener)
    {
        onFullScreenExitClosed += listener;
    }

    public void UnRegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener listener)
    {
        onFullScreenExitClosed -= listener;
    }

    /// <summary>
    /// Sent by the native side when the exit popup's full-screen ad was closed.
    /// </summary>
    public void OnFullScreenExitClosed(string msg)
    {
        if (onFullScreenExitClosed != null)
        {
            onFullScreenExitClosed();
        }
    }

    public static bool IsFullScreenSmallReady()
    {
        return CallNative<bool>("isFullScreenSmallReady");
    }

    public static void ShowFullScreenSmall()
    {
        CallNative("showFullScreenSmall");
    }

    public static void ShowFullScreenExitSmall()
    {
        CallNative("showFullScreenExitSmall");
    }

    public static void HideFullScreenSmall()
    {
        CallNative("hideFullScreenSmall");
    }

    public static void PlayVideoAd()
    {
        CallNative("playVideoAd");
    }

    public static void ShowMoreGames()
    {
        CallNative("showMoreGames");
    }
    #endregion

    #region Feature view
    public static void ShowFeatureView()
    {
        CallNative("showFeatureView");
    }

    public static void HideFeatureView()
    {
        CallNative("hideFeatureView");
    }

    public static void ShowFeatureViewInGame()
    {
        CallNative("showFeatureViewInGame");
    }

    public static void HideFeatureViewInGame()
    {
        CallNative("hideFeatureViewInGame");
    }
    #endregion

    public static void ToastLong(string msg)
    {
        CallNative("toastLong", msg);
    }

    /// <summary>
    /// The native side's clock in seconds since 1970; the machine's clock when it gives none.
    /// </summary>
    public static long GetServerTime()
    {
        long time = CallNative<long>("getServerTime");
        if (time <= 0)
        {
            time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        return time;
    }

    /// <summary>
    /// The device's Android API level (0 off the device).
    /// </summary>
    public static int GetSDKVersion()
    {
        return CallNative<int>("getSDKVersion");
    }

    #region Analytics
    private static void FlurryLog(string eventName, string paramName, int value)
    {
        CallNative("flurryLogEvent", eventName, paramName, value.ToString());
    }

    public static void FlurryLog_FirstEnterGame()
    {
        CallNative("flurryLogEvent", "FirstEnterGame");
    }

    public static void FlurryLog_EnterLevel(int levelId)
    {
        FlurryLog("EnterLevel", "levelId", levelId);
    }

    public static void FlurryLog_FirstEnterLevel(int levelId)
    {
        FlurryLog("FirstEnterLevel", "levelId", levelId);
    }

    public static void FlurryLog_LevelMiddleMainMenu(int levelId)
    {
        FlurryLog("LevelMiddleMainMenu", "levelId", levelId);
    }

    public static void FlurryLog_LevelMiddleRetry(int levelId)
    {
        FlurryLog("LevelMiddleRetry", "levelId", levelId);
    }

    public static void FlurryLog_LevelUseGlider(int levelId)
    {
        FlurryLog("LevelUseGlider", "levelId", levelId);
    }

    public static void FlurryLog_BuyCoin(int idx)
    {
        FlurryLog("BuyCoin", "sku", idx);
    }
    #endregion
}
