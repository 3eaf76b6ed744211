// Placeholder prefabs that the scenes load through Resources.Load: blank models with the bone paths
// and clip names that the scripts look up, and the managers that the menu instantiates. No art.
using UnityEngine;

public static class Prefabs
{
	/// <summary>Every clip the rider model must hold (CharacterAnimController, SkillController's stunts, the menu preview), with a length.</summary>
	static readonly (string name, float length)[] riderClips =
	{
		("prepare-jiquan", 1.2f), ("prepare-baishou", 1.2f), ("prejump", 0.2f), ("jump", 0.5f),
		("jump-left", 0.5f), ("jump-right", 0.5f), ("move-forward", 1f), ("zc-zqx", 0.6f), ("zc-yqx", 0.6f),
		("speed-up", 0.8f), ("super-speed-up", 0.8f), ("slow-down-left", 0.5f), ("slow-down-right", 0.5f),
		("stand-up-back", 1.5f), ("cheer", 2f), ("idle-air", 1f), ("rolling-vert-air", 0.8f),
		("rolling-horiz-air", 0.8f), ("landing", 0.4f), ("prelanding", 0.3f), ("glide-idle", 1f),
		("grab-right", 0.6f), ("grab-front", 0.6f), ("grab-left", 0.6f), ("dance", 1f), ("xuanren-zhangwang", 2f),
	};

	static readonly string[] handPaths =
	{
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand",
	};

	/// <summary>Registers the models and managers once per world (Host.Reset forgets prefabs).</summary>
	public static void Register()
	{
		if (Resources.Load("Audio/AudioManager") != null) return;
		foreach (string model in ConfigManager.charactersConfig.modelNames) Rider(model);
		foreach (string board in ConfigManager.boardConfig.names)
		{
			GameObject go = Host.CreatePrefab("Models/Board/Prefab/" + board, board);
			AddClips(go, ("board-show", 2f));
		}
		GameObject audio = Host.CreatePrefab("Audio/AudioManager", "AudioManager");
		AudioManager manager = audio.AddComponent<AudioManager>();
		foreach (var field in typeof(AudioManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip)) field.SetValue(manager, new AudioClip(field.Name, 1f));
		}
		Host.CreatePrefab("Guide/GuideManager", "GuideManager").AddComponent<GuideManager>();
		Host.CreatePrefab("Effects/SnowEffect", "SnowEffect").AddComponent<ParticleSystem>();
		// The reward video's loading panel (CytarenSdk.OnVideoLoadResult), hidden until a video reports.
		GameObject loading = Host.CreatePrefab("Ads/LoadingVideoAdsProcess", "LoadingVideoAdsProcess");
		GameObject panel = Path(loading.transform, "LoadingAds/Result").gameObject;
		panel.AddComponent<UnityEngine.UI.Text>();
		panel.transform.parent.gameObject.SetActive(false);
		LoadingVideoAdsProcess process = loading.AddComponent<LoadingVideoAdsProcess>();
		process.loading_result = panel;
		process.loading_ads = panel.transform.parent.gameObject;
	}

	static void Rider(string model)
	{
		GameObject go = Host.CreatePrefab("Models/Player/Prefab/" + model, model);
		foreach (string path in handPaths) Path(go.transform, path);
		Path(go.transform, CommonContainer.Constants.BoardPath);
		AddClips(go, riderClips);
	}

	/// <summary>Makes the chain of child objects named by a slash path.</summary>
	public static Transform Path(Transform parent, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform child = parent.Find(part);
			if (child == null)
			{
				child = new GameObject(part).transform;
				child.parent = parent;
			}
			parent = child;
		}
		return parent;
	}

	public static void AddClips(GameObject go, params (string name, float length)[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (var clip in clips) animation.AddClip(new AnimationClip(clip.name, clip.length), clip.name);
	}
}
