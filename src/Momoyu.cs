/*
 * Momoyu wraps the Momoyu ad calls: interstitials, a second "new" interstitial kind, full videos
 * and a bottom banner, each behind the usual Android, ads-enabled and SDK-type guards. Each kind
 * is throttled by its own timestamp in unscaled seconds. The gaps shrink when serviceAdStatus is
 * 4. The banner stays hidden for a while after UpdateLastClosedBannerTime records a close.
 */
using UnityEngine;

public class Momoyu
{
	/// <summary>
	/// With limits of 300 and 180, these negative starts let the first interstitial, full video and
	/// banner pass as soon as unscaled time is above zero. At exactly zero the difference equals
	/// the limit and fails the strict comparison.
	/// </summary>
	static float last_interstitial_time = -300;
	static float last_fullVideo_time = -180;
	public static float last_closed_banner_time = -180;

	public static bool IsNormal
	{
		get { return CytarenSdk.Instance.serviceAdStatus == 1 || CytarenSdk.Instance.serviceAdStatus == 3 ; }
	}
	/// <summary>
	/// Each limit checks this after IsNormal, so status 4 gets the shorter values.
	/// </summary>
	public static bool IsFrequant
	{
		get { return CytarenSdk.Instance.serviceAdStatus == 4 ; }
	}


	public static bool onlyPangolin
	{
		get {
            if (Application.platform != RuntimePlatform.Android || CytarenSdk.IsNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.MOMOYU)
                return false;
            return CytarenSdk.UnityJo.CallStatic<bool>("onlyPangolin");
        }
	}
	public static void PlayFullVideo()
	{
		if (Time.unscaledTime - last_fullVideo_time > fullScreenLimitTime)
        {
            // The timestamp is set before the quit check, so the 180-second (or 30-second) window
            // restarts even when the app is about to quit.
            last_fullVideo_time = Time.unscaledTime;
            CytarenSdk.LogD("PlayFullVideo(Momoyu)");
            CytarenSdk.SimAdsStatus("FullVideo", true);
            if (!CytarenSdk.isShowGameAd)
			{
				Application.Quit();
				return;
			}
            if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.MOMOYU)
                CytarenSdk.UnityJo.CallStatic("playFullVideo");
        }
	}


	private static int interLimitTime
	{
		get
		{
			// The default value and the IsNormal value are both 300 seconds, so only status 4
			// changes the gap, to 60 seconds.
			int time = 300;//5分钟插屏
			if (IsNormal)
			{
				time = 60 * 5;
			}

			if (IsFrequant)
			{
				time = 60;
			}
			return time;
		}
	}
	private static int fullScreenLimitTime
	{
		get
		{
			int time = 180;//3分钟大全屏
			if (IsNormal)
			{
				time = 60 * 3;
			}

			if (IsFrequant)
			{
				time = 30;
			}
			return time;
		}
	}
	private static int bannerLimitTime
	{
		get
		{
			int time = 180;//3分钟未关闭的Banner弹出Insterstital替代
			if (IsNormal)
			{
				time = 60 * 3;
			}

			if (IsFrequant)
			{
				time = 30;
			}
			return time;
		}
	}

	//Insterstital
	public static void ShowInter()
	{
        CytarenSdk.LogD("Interstitial(Momoyu)");
        CytarenSdk.SimAdsStatus("Interstitial", true);

        if (!CytarenSdk.isShowGameAd)
		{
			Application.Quit();
			return;
		}
		if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.MOMOYU)
			CytarenSdk.UnityJo.CallStatic("showInterstitialAd");
	}
	public static void ShowInterstitial()
	{
		if (Time.unscaledTime - last_interstitial_time > interLimitTime)
		{
			if (onlyPangolin) //默陌陌自动调用仅穿山甲广告时，请求50%新插屏+50%老插屏。
			{
				// Range(0, 100) returns 0 to 99, so values below 50 give each interstitial kind a
				// 50% chance.
				var randomVal = UnityEngine.Random.Range(0, 100);
				if (randomVal < 50) { ShowInter(); }
				else { ShowNewInterstitial(); }
			}
			else
			{
				ShowInter();
			}
			// The timestamp is updated whichever kind showed, even when a guard inside it skipped
			// the plugin call.
			last_interstitial_time = Time.unscaledTime;
		}
	}


    public static void ShowNewInterstitial()
    {
        CytarenSdk.LogD("NewInterstitial(Momoyu)");
        CytarenSdk.SimAdsStatus("NewInterstitial", true);

        if (!CytarenSdk.isShowGameAd)
        {
            Application.Quit();
            return;
        }
        if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.MOMOYU)
            CytarenSdk.UnityJo.CallStatic("showNewInterstitialAd");
    }

    //Banner
    public static void ShowBanner(int offset)
	{
		// A banner closed at 100 seconds blocks showBanner until after 280 seconds under the
		// 180-second limit, or 130 seconds in status 4.
		if (Time.unscaledTime - last_closed_banner_time > bannerLimitTime)
		{
			if (CytarenSdk.IsNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.MOMOYU)
				return;
            CytarenSdk.UnityJo.CallStatic("showBanner", offset);
		}
	}

	public static void UpdateLastClosedBannerTime()
	{
        Debug.Log("********* UpdateLastClosedBannerTime");
		last_closed_banner_time = Time.unscaledTime;
	}
}
