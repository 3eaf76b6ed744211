using UnityEngine;

/// <summary>
/// The device's performance tier, read once by Init from the quality level the device runs at
/// (0 Fastest .. 5 Fantastic, one tier each). Until Init has run, or for a level outside that range,
/// the tier is Middle.
/// </summary>
public static class PerformManager
{
	private const int SuperWorst = 0;
	private const int Worst = 1;
	private const int Low = 2;
	private const int UnderMiddle = 3;
	private const int Middle = 4;
	private const int High = 5;

	private static int _performance = Middle;
	private static bool _isInited = false;

	public static bool isInited
	{
		get { return _isInited; }
	}

	/// <summary>
	/// 0 (super worst) .. 5 (high).
	/// </summary>
	public static int performance
	{
		get { return _performance; }
	}

	public static void Init()
	{
		if (_isInited)
		{
			return;
		}
		int level = QualitySettings.GetQualityLevel();
		_performance = (level >= SuperWorst && level <= High) ? level : Middle;
		_isInited = true;

		// 低端机只配置一次关卡成就数据
		if ((IsLowPerform() || IsWorstPerform()) && !GameData.Instance.settingData.isLowPerformLevelConfigured)
		{
			GameData.Instance.playerData.ConfigLevelPerformForLowPerformDevice();
			GameData.Instance.settingData.isLowPerformLevelConfigured = true;
			GameData.Instance.Save();
		}
	}

	public static bool IsHighPerform()
	{
		return _performance == High;
	}

	public static bool IsMiddlePerform()
	{
		return _performance == Middle;
	}

	public static bool IsUnderMiddlePerform()
	{
		return _performance == UnderMiddle;
	}

	public static bool IsLowPerform()
	{
		return _performance == Low;
	}

	/// <summary>
	/// The super worst tier counts as worst too.
	/// </summary>
	public static bool IsWorstPerform()
	{
		return _performance <= Worst;
	}

	public static bool IsSuperWorstPerform()
	{
		return _performance == SuperWorst;
	}
}
