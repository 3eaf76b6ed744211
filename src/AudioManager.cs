using System.Collections;
using UnityEngine;

/// <summary>
/// Music and sound effects. One kept instance, made from the prefab "Audio/AudioManager"; music plays
/// only while the music setting is on, sounds only while the sound setting is on. Sources left empty
/// on the prefab are added at Awake.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private const string prefabPath = "Audio/AudioManager";

	public AudioSource musicSource;	// background music, looped
	public AudioSource soundSource;	// one-shot sounds
	public AudioSource groundSource;	// the looped sliding sound while on the ground
	public AudioSource speedSource;	// the super speed-up sound, for its duration

	public AudioClip menuMusic;
	public AudioClip gameFinishedMusic;
	public AudioClip btnClip;
	public AudioClip countdownClip;
	public AudioClip countdownGoClip;
	public AudioClip moveforwardClip;
	public AudioClip slowdownClip;
	public AudioClip boostClip;
	public AudioClip superSpeedUpClip;
	public AudioClip landingClip;
	public AudioClip falldownClip;

	private int superSpeedUpCount = 0;

	private static AudioManager _instance;
	/// <summary>
	/// The kept instance; made from the prefab when none exists yet (named as the main menu looks for
	/// it).
	/// </summary>
	public static AudioManager Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = (AudioManager)FindObjectOfType(typeof(AudioManager));
				if (!_instance)
				{
					Object prefab = Resources.Load(prefabPath);
					GameObject go = prefab ? Instantiate(prefab) as GameObject : null;
					_instance = go ? go.GetComponent<AudioManager>() : null;
					if (!_instance)
					{
						_instance = new GameObject("AudioManager(Clone)").AddComponent<AudioManager>();
					}
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		if (!musicSource) musicSource = gameObject.AddComponent<AudioSource>();
		if (!soundSource) soundSource = gameObject.AddComponent<AudioSource>();
		if (!groundSource) groundSource = gameObject.AddComponent<AudioSource>();
		if (!speedSource) speedSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		groundSource.loop = true;
		speedSource.loop = true;
	}

	private bool MusicOn
	{
		get { return GameData.Instance.settingData.musicOn; }
	}

	private bool SoundOn
	{
		get { return GameData.Instance.settingData.soundOn; }
	}

	private void PlayMusic(AudioClip clip, bool loop)
	{
		musicSource.clip = clip;
		musicSource.loop = loop;
		if (MusicOn && clip)
		{
			musicSource.Play();
		}
	}

	private void PlaySound(AudioClip clip)
	{
		if (SoundOn && clip)
		{
			soundSource.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// Keeps the ground loop on clip; the same clip is not restarted.
	/// </summary>
	private void PlayOnGround(AudioClip clip)
	{
		if (!SoundOn || !clip)
		{
			return;
		}
		if (groundSource.clip != clip || !groundSource.isPlaying)
		{
			groundSource.clip = clip;
			groundSource.Play();
		}
	}

	/// <summary>
	/// Sent by MainMenuSceneMgr once a new instance is made: the menu music starts.
	/// </summary>
	void MainMenuLevelLoaded()
	{
		PlayMusic(menuMusic, true);
	}

	public void PlayBtnSound()
	{
		PlaySound(btnClip);
	}

	public void PlayCountdown()
	{
		PlaySound(countdownClip);
	}

	public void PlayCountdownGo()
	{
		PlaySound(countdownGoClip);
	}

	public void PlayGameFinishedMusic()
	{
		StopOnGround();
		PlayMusic(gameFinishedMusic, false);
	}

	public void PlayMoveforward()
	{
		PlayOnGround(moveforwardClip);
	}

	public void PlaySlowdown()
	{
		PlayOnGround(slowdownClip);
	}

	public void PlayBoost()
	{
		PlaySound(boostClip);
	}

	/// <summary>
	/// Loops the super speed-up sound for duration seconds.
	/// </summary>
	public void PlaySuperSpeedUp(float duration)
	{
		if (!SoundOn || !superSpeedUpClip)
		{
			return;
		}
		speedSource.clip = superSpeedUpClip;
		speedSource.Play();
		StartCoroutine(StopSuperSpeedUp(++superSpeedUpCount, duration));
	}

	IEnumerator StopSuperSpeedUp(int count, float duration)
	{
		yield return new WaitForSeconds(duration);
		// A later speed-up started its own stop.
		if (count == superSpeedUpCount)
		{
			speedSource.Stop();
		}
	}

	public void PlayLanding()
	{
		PlaySound(landingClip);
	}

	public void PlayFalldown()
	{
		StopOnGround();
		PlaySound(falldownClip);
	}

	public void StopOnGround()
	{
		groundSource.Stop();
	}

	/// <summary>
	/// Switches music on or off and saves the setting.
	/// </summary>
	public void UpdateMusicStatus(bool on)
	{
		GameData.Instance.settingData.musicOn = on;
		GameData.Instance.settingData.Save(SettingData.prefsKey);
		if (on && musicSource.clip)
		{
			musicSource.Play();
		}
		else
		{
			musicSource.Stop();
		}
	}

	/// <summary>
	/// Switches sounds on or off and saves the setting; sounds playing stop when it goes off.
	/// </summary>
	public void UpdateSoundStatus(bool on)
	{
		GameData.Instance.settingData.soundOn = on;
		GameData.Instance.settingData.Save(SettingData.prefsKey);
		if (!on)
		{
			soundSource.Stop();
			groundSource.Stop();
			speedSource.Stop();
		}
	}
}
