// Profile and settings, configuration updates, ads by channel, the limited-time offer, server time and the
// device tier, through the game's own classes.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTests
{
	const string Menu = SceneManager.MainMenuSceneName;

	static string Log(Action act) { return DemoTests.Log(act); }

	[Fact]
	public void FirstStartSavesTheDefaultProfileAndChangesSurviveARestart()
	{
		World.Start(Menu);
		PlayerData player = GameData.Instance.playerData;
		Assert.Equal(ConfigManager.charactersConfig.names, player.characters.Select(c => c.Name));
		Assert.Equal(ConfigManager.boardConfig.names, player.boards.Select(b => b.Name));
		Assert.Equal(2000, player.coin);
		AudioManager.Instance.UpdateMusicStatus(false);
		CoinManager.Instance.AddCoin(500, true);
		World.Restart(Menu);
		Assert.Equal(2500, CoinManager.Instance.Coin);
		Assert.False(GameData.Instance.settingData.musicOn);
		Assert.Equal(ConfigManager.charactersConfig.owned, GameData.Instance.playerData.characters.Select(c => c.OwnedByPlayer));
		Assert.Equal(ConfigManager.charactersConfig.moveSpeeds, GameData.Instance.playerData.characters.Select(c => c.DefaultAttr.maxForwardSpeed));
	}

	[Fact]
	public void ConfigCheckerAddsNewlyConfiguredCharactersAndBoardsAndRenumbers()
	{
		World.Start(null);
		GameData.Instance.playerData.characters.RemoveAt(2);   // a profile saved before "Yuki" and "Rainbow" came
		GameData.Instance.playerData.boards.RemoveAt(3);
		GameData.Instance.Save();
		World.Restart("MainMenu");
		World.Restart(null);
		PlayerData player = GameData.Instance.playerData;
		Assert.Equal(ConfigManager.charactersConfig.names, player.characters.Select(c => c.Name));
		Assert.Equal(ConfigManager.boardConfig.names, player.boards.Select(b => b.Name));
		Assert.Equal(Enumerable.Range(0, 6), player.characters.Select(c => c.Id));
		Assert.Equal(Enumerable.Range(0, 4), player.boards.Select(b => b.Id));
	}

	/// <summary>The native calls the ad SDK made while act ran.</summary>
	static string Native(Action act)
	{
		const string bridge = "[Native] com.cytaren.sdk.UnityBridge.";
		return string.Join(" ", Log(act).Split('\n').Where(l => l.StartsWith(bridge)).Select(l => l.Substring(bridge.Length).Trim()));
	}

	static void Static(Type type, string field, float value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
	}

	/// <summary>Time passes in a light scene (the ad clocks run on), then the select scene is back.</summary>
	static void Away(int frames)
	{
		Host.LoadScene(Scenes.Demo);
		Log(() => World.Run("frames " + frames));
		Host.LoadScene(SceneManager.SelectSceneName);
		World.Run("frames 1");
	}

	[Fact]
	public void AdsByChannelFromTheGoButtonAndTheBigBannerWithinTheTimeLimits()
	{
		World.Start(SceneManager.SelectSceneName);
		Static(typeof(Ersansan), "last_fullVideo_time", 0);   // the helpers' clocks as a new process has them
		Static(typeof(Momoyu), "last_fullVideo_time", -180);
		Static(typeof(Momoyu), "last_closed_banner_time", -180);
		Assert.Equal(AdSdkType.NONE, CytarenSdk.Instance.CurrentSdkType);   // the shipped SDK setting
		const string go = "click UIRoot/LevelList/Grid/Level1/btnGo", big = "closeBanner() showBigNativeBottom() closeBigNative() ";
		var expected = new (AdSdkType, string)[]
		{
			(AdSdkType.NONE, ""), (AdSdkType.OPPO, "showCommonCheatAd() " + big + "showBannerBottom()"),
			(AdSdkType.VIVO, "showInterstitialAd() " + big + "showBannerBottom()"),
			(AdSdkType.MI, "closeBanner() closeBigNative() showBannerBottom()"),
			(AdSdkType.MOMOYU, "playFullVideo() " + big + "showBanner(0)"),
			(AdSdkType.ERSANSAN, "closeBanner() closeBigNative() showBannerBottom()"),   // no full video in its first 60 s
		};
		GameObject banner = new GameObject("BigBanner");
		banner.SetActive(false);
		banner.AddComponent<ShowBigBanner>();
		foreach (var (channel, calls) in expected)
		{
			CytarenSdk.Instance.CurrentSdkType = channel;
			Assert.Equal(channel + ": " + calls, channel + ": " + Native(() => { World.Run(go); banner.SetActive(true); banner.SetActive(false); }));
		}
		Away(3000);   // 60 s
		Assert.Equal("playFullVideo()", Native(() => World.Run(go)));
		Assert.Equal("", Native(() => World.Run(go)));
		CytarenSdk.Instance.CurrentSdkType = AdSdkType.MOMOYU;
		Assert.Equal("", Native(() => World.Run(go)));
		Away(6000);   // 180 s since its last one
		Assert.Equal("playFullVideo()", Native(() => World.Run(go)));
		Static(typeof(Momoyu), "last_interstitial_time", -300);
		Assert.Equal("onlyPangolin() showInterstitialAd()", Native(() => CytarenSdk.Instance.ShowInterstitial()));
		Assert.Equal("", Native(() => CytarenSdk.Instance.ShowInterstitial()));   // not again within its limit
	}

	[Fact]
	public void LimitedTimeOfferAsksTheStoreAndGrantsOnceOnlyWhenPaid()
	{
		World.Start(Menu);
		const string popup = "UIRoot/PopupPanel/LimitedTimeOfferPopup";
		string[] buy = { "click UIRoot/Beginning/btnOffer", "frames 15", "click " + popup + "/btnBuy", "frames 15" };
		Assert.Equal("billing(3, \"limited_time_offer\")", Native(() => World.Run(buy)));
		PlayerData player = GameData.Instance.playerData;
		Func<string> granted = () => player.boards.Single(b => b.Name == "Rainbow").OwnedByPlayer + " "
			+ player.characters.Single(c => c.Name == "Yuki").OwnedByPlayer + " " + player.coin + " " + GameData.Instance.settingData.boughtLimitedTimeOffer;
		Assert.Equal("False False 2000 False", granted());   // the store answered unpaid
		Platform.Instance.OnPurchaseSuccess("3");   // the store reports it paid, twice
		Platform.Instance.OnPurchaseSuccess("3");
		World.Run("frames 15");
		Assert.False(World.Find(popup).activeSelf);
		World.Restart(Menu);
		player = GameData.Instance.playerData;
		Assert.Equal("True True 32000 True", granted());
		Assert.Equal("", Native(() => World.Run(buy)));   // bought once
	}

	[Fact]
	public void ServerTimeIsTheNativeTimePlusTheTimeSinceAndDaysAreCounted()
	{
		World.Start(null);
		long before = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Assert.Contains("[Native] com.cytaren.sdk.UnityBridge.getServerTime()", Log(() => TimeManager.Instance.GetServerTime()));
		World.Run("frames 160");   // 3.2 s
		long time = TimeManager.Instance.GetServerTime();
		Assert.InRange(time, before + 3, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3);
		Assert.Equal(2, TimeManager.Instance.DiffDayOfTime(172800, 86399));
		Assert.Equal(0, TimeManager.Instance.DiffDayOfTime(86399, 0));
	}

	/// <summary>A fresh process on a device of that quality level: PerformManager not read yet (it reads once per process).</summary>
	static void NewDevice(int quality)
	{
		QualitySettings.SetQualityLevel(quality);
		typeof(PerformManager).GetField("_isInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(PerformManager).GetField("_performance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 4);
	}

	[Fact]
	public void DeviceTierIsReadAtTheMenuShownAndFollowedInTheRace()
	{
		try
		{
			foreach (int tier in new[] { 1, 5 })   // worst, high
			{
				World.Start(null);
				NewDevice(tier);
				Host.LoadScene(Menu);
				Assert.Contains("label Perform: Perform:" + tier + ", Quality:" + tier, World.Run("frames 1", "show UIRoot/Debug/Perform"));
				Assert.Equal(tier == 5, GameObject.Find("SnowEffect(Clone)") != null);   // the menu's effects follow the tier
				UnityEngine.Random.InitState(0);   // a cloudy race (WeatherSystem draws after the racers)
				Host.LoadScene(RaceScene.Names[0]);
				SpecialForTorteNia special = new GameObject("TorteNia").AddComponent<SpecialForTorteNia>();
				World.Run("frames 2");
				bool high = tier == 5;
				Assert.Equal(high, special != null);
				Assert.Equal(high, UnityEngine.Object.FindObjectOfType<UVScroll>() != null);
				Assert.Equal(high, Camera.main.transform.Find("SceneCamera(Clone)") != null);
				Assert.Equal(high, RenderSettings.fog);   // clouds bring fog and snow on the better devices only
			}
		}
		finally
		{
			NewDevice(4);
		}
	}
}
