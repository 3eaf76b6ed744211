/*
 * MengGongChang wraps the MGC ad calls in the same pattern as the other ad wrappers: log, report
 * through SimAdsStatus, quit when isShowGameAd is false, and reach the Android plugin only on
 * Android with ads enabled and MGC as the current SDK. Interstitials are not throttled, and full
 * videos are limited to one per 30 unscaled seconds through PlayFullVideoTime.
 */
using UnityEngine;

public class MengGongChang
{
	static float last_fullVideo_time;


	private static int fullScreenLimitTime
	{
		get
		{
			return 30;//30秒大全屏
		}
	}

	public static void ShowInter()
	{

        CytarenSdk.LogD("Interstitial(MGC)");
        CytarenSdk.SimAdsStatus("Interstitial", true);
        if (!CytarenSdk.isShowGameAd)
		{
			Application.Quit();
			return;
		}
		if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.MGC)
			CytarenSdk.UnityJo.CallStatic("showInterstitialAd");
	}
	public static void ShowInterstitial()
	{
		ShowInter();
	}

	public static void PlayFullVideo()
	{
        CytarenSdk.LogD("PlayFullVideo(MGC)");
        CytarenSdk.SimAdsStatus("FullVideo", true);
        if (!CytarenSdk.isShowGameAd)
		{
			Application.Quit();
			return;
		}
		if (Application.platform == RuntimePlatform.Android && !CytarenSdk.IsNoAds && CytarenSdk.Instance.CurrentSdkType == AdSdkType.MGC)
			CytarenSdk.UnityJo.CallStatic("playFullVideo");
	}
	public static void PlayFullVideoTime()
	{
		if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.MGC || CytarenSdk.Instance.TEST_MGC)
		{
			// last_fullVideo_time starts at 0, so the first full video can play only after 30
			// seconds. SimAdsStatus is reported here and again inside PlayFullVideo.
			if (Time.unscaledTime - last_fullVideo_time > fullScreenLimitTime)
			{
                CytarenSdk.LogD("PlayFullVideoTime(MGC)");
                CytarenSdk.SimAdsStatus("FullVideo", true);
                last_fullVideo_time = Time.unscaledTime;
                PlayFullVideo();
            }

		}
	}

	private static void PlayRewardVideo()
	{
		if (Application.platform != RuntimePlatform.Android || CytarenSdk.IsNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.MGC)
			return;
		if (!CytarenSdk.isShowGameAd)
		{
			Application.Quit();
			return;
		}
		CytarenSdk.UnityJo.CallStatic("playVideo");
	}
	public static void PlayVideo(System.Action _delegateEvent)
	{
		// The callback is stored in CytarenSdk.videoComplete only when these guards pass.
		// Otherwise nothing is stored and no video is requested.
		if (Application.platform != RuntimePlatform.Android || CytarenSdk.IsNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.MGC)
			return;
		CytarenSdk.videoComplete = _delegateEvent;
		PlayRewardVideo();
	}
}
