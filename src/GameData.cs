using UnityEngine;

/// <summary>
/// Lazy singleton; the first access loads both records and writes them straight back.
/// </summary>
public class GameData
{
	public SettingData settingData;
	public PlayerData playerData;
	private static GameData _instance;
	
	private GameData ()
	{
		LoadData ();
	}
	
	public static GameData Instance {
		get {
			// Not thread safe; use from the main thread only, as PlayerPrefs requires.
			if (_instance == null) {
				_instance = new GameData ();
			}
			return _instance;
		}
	}

	void LoadData ()
	{
		settingData = RWData.Load<SettingData> (SettingData.prefsKey);
		playerData = RWData.Load<PlayerData> (PlayerData.prefsKey);
		// The profile is first loaded once per start of the app.
		settingData.openGameCnt++;
		// Saving right after loading persists the count and defaults that Load may have created
		// for missing keys.
		Save ();
	}
	
	public void Save ()
	{
		settingData.Save (SettingData.prefsKey);
		playerData.Save (PlayerData.prefsKey);
		SaveFlush ();
	}
	
	void SaveFlush ()
	{
		// Writes PlayerPrefs to disk now instead of waiting for a normal quit.
		PlayerPrefs.Save ();
	}
}
