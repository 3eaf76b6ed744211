/*
 * Ersansan wraps the Ersansan ad calls: each show method logs, reports the ad to
 * CytarenSdk.SimAdsStatus, quits the app when CytarenSdk.isShowGameAd is false, and only calls the
 * Android plugin when on Android, ads are not disabled and the current SDK is ERSANSAN. Throttling
 * uses static timestamps in unscaled seconds, and the limits depend on
 * CytarenSdk.Instance.serviceAdStatus (3 or 4). ShowInterstitial tries a full video first and
 * falls back to an interstitial.
 */
using UnityEngine;

public class Ersansan
{
    /// <summary>
    /// Starting at -60 lets an early call show an interstitial. At unscaled time 30, the full video
    /// check gives 30 - 0 = 30, which is not over 60. The interstitial check gives 30 - (-60) = 90,
    /// which is over 60, so an interstitial shows.
    /// </summary>
    static float last_interstitial_time = -60;
    static float last_reward_video_time;
    static float last_fullVideo_time;
    static float last_inter_fullVideo_time;

    public static bool requireThreeMinutes = false;//是否要求开启后 3分钟内强制弹出广告

    public static bool IsPingCeZhong
    {
        get { return CytarenSdk.Instance.serviceAdStatus == 3; }
    }

    public static bool IsPingCeOver
    {
        get { return CytarenSdk.Instance.serviceAdStatus == 4; }
    }
    private static void PlayFullVideo()
    {
        CytarenSdk.LogD("PlayFullVideo(233)");
        CytarenSdk.SimAdsStatus("FullVideo", true);
        if (!CytarenSdk.isShowGameAd)
        {
            Application.Quit();
            return;
        }
        if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.ERSANSAN)
            CytarenSdk.UnityJo.CallStatic("playFullVideo");
    }

    /// <summary>
    /// The interstitial gap is 60 seconds by default and in status 3, and drops to 10 seconds in
    /// status 4.
    /// </summary>
    private static int interLimitTime
    {
        get
        {
            int time = 60 * 1;
            if (IsPingCeZhong)
            {
                time = 60 * 1;
            }

            if (IsPingCeOver)
            {
                time = 10;
            }
            return time;
        }
    }
    /// <summary>
    /// The full video gap is 60 seconds by default, 90 in status 3, and 10 in status 4.
    /// </summary>
    private static int fullScreenLimitTime
    {
        get
        {
            int time = 60 * 1;
            if (IsPingCeZhong)
            {
                time = 60 * 1 + 30;
            }

            if (IsPingCeOver)
            {
                time = 10;
            }
            return time;
        }
    }

    public static void ShowInter()
    {
		CytarenSdk.LogD("Interstitial(233)");
		CytarenSdk.SimAdsStatus("Interstitial", true);
		if (!CytarenSdk.isShowGameAd)
		{
			Application.Quit();
			return;
        }
		if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.ERSANSAN)
			CytarenSdk.UnityJo.CallStatic("showInterstitialAd");
	}

	/// <summary>
	/// At most one ad shows per call, and the full video wins whenever its own gap has passed. An
	/// interstitial shows only inside the full video cooldown.
	/// </summary>
	public static void ShowInterstitial()
    {
		if (Time.unscaledTime - last_fullVideo_time > fullScreenLimitTime)
        {
            PlayFullVideo();
            last_fullVideo_time = Time.unscaledTime;
			return;
		}

		if (Time.unscaledTime - last_interstitial_time > interLimitTime)
        {
			ShowInter();
			last_interstitial_time = Time.unscaledTime;
			return;
		}

	}

 
    /// <summary>
    /// The timestamp is set before the quit check. When only the TEST flag admits the call, the
    /// plugin call is still skipped because it needs the SDK type to be ERSANSAN.
    /// </summary>
    public static void PlayFullVideoTime()
    {
        if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.ERSANSAN || CytarenSdk.Instance.TEST_ERSANSAN)
        {
            if (Time.unscaledTime - last_fullVideo_time > fullScreenLimitTime)
            {
                CytarenSdk.LogD("PlayFullVideoTime(233)");
                CytarenSdk.SimAdsStatus("FullVideo", true);
                last_fullVideo_time = Time.unscaledTime;
                if (!CytarenSdk.isShowGameAd)
                {
                    Application.Quit();
                    return;
                }
                if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.ERSANSAN)
                    CytarenSdk.UnityJo.CallStatic("playFullVideo");
            }
        }
    }




    //开场第一个广告，如果第一个广告如果是插屏，检查是否开始三分钟
    public static void CheckShowInterSanfenZhong()
    {
        if (!requireThreeMinutes) //第一个广告是奖励视频，不受此环节影响。
            return;
        if (!IsPingCeOver)
            return;
        var timeDead = 60 * 3; //3分钟
        // This uses its own timestamp starting at 0, so the first forced video comes 180 seconds
        // after startup. It calls PlayFullVideo directly and does not update last_fullVideo_time.
        if (Time.unscaledTime - last_inter_fullVideo_time < timeDead)
            return;
        last_inter_fullVideo_time = Time.unscaledTime;
        PlayFullVideo();
    }
}
