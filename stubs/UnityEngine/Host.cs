// Not a Unity API: the host's side of the UnityEngine stand-in (see README), what the start (example/) and the tests use
// to play the engine's part: register a builder per scene and prefabs for Resources.Load, load scenes, run frames, and
// set what the device reports (keys, acceleration, screen size, platform) and what Application.Quit does.
//
// One frame (RunFrame) = 0.02 s of real time, in this order: a pending scene load; the clocks advance; Start for new
// scripts; fixed steps (FixedUpdate on all, then Physics.Simulate); Update; coroutines (yield null / WaitForSeconds)
// and InvokeRepeating; Animation.AdvanceAll; LateUpdate; WaitForEndOfFrame coroutines; pending Destroy; a scene
// load asked for during the frame. SceneManager.LoadScene always waits for one of these two loads; Host.LoadScene (the
// host's first scene) waits only inside a frame.
using System;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The builder runs when the scene loads: it creates the scene's objects. Its scripts get Awake and
        /// OnEnable after it returns (so the fields it sets are there, as in a Unity scene), Start in the next frame.</summary>
        public static void RegisterScene(string name, Action build) { Lifecycle.builders[name] = build; }

        /// <summary>A prefab asset: an object outside the scene (no life cycle below it, not found by Find or
        /// FindObjectOfType, kept across scene loads) that Resources.Load(path) returns and Instantiate copies into the
        /// scene. Build its hierarchy (parent children under it) before adding scripts to those children.</summary>
        public static GameObject CreatePrefab(string path, string name)
        {
            var go = new GameObject(name) { m_IsAssetRoot = true };
            Resources.s_Prefabs[path] = go;
            return go;
        }

        /// <summary>Outside a frame the scene loads at once; inside a frame, at the end of that frame.</summary>
        public static void LoadScene(string name)
        {
            if (Lifecycle.inFrame) Lifecycle.pendingScene = name;
            else Lifecycle.LoadScene(name);
        }

        /// <summary>The scene's root objects (not prefabs), active or not, in creation order.</summary>
        public static GameObject[] RootObjects()
        {
            return Lifecycle.objects.FindAll(go => !go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsAssetRoot).ToArray();
        }

        public static void RunFrame()
        {
            if (Lifecycle.inFrame) throw new InvalidOperationException("Host.RunFrame was called during a frame.");
            Lifecycle.inFrame = true;
            try
            {
                if (Lifecycle.pendingScene != null) Lifecycle.LoadScene(Lifecycle.pendingScene);
                int fixedSteps = Time.BeginFrame();
                Input.BeginFrame();
                Lifecycle.RunPendingStarts();
                for (int i = 0; i < fixedSteps; i++)
                {
                    Time.BeginFixedStep();
                    try
                    {
                        Lifecycle.CallAll(Lifecycle.kFixedUpdate);
                        Physics.Simulate(Time.fixedDeltaTime);
                    }
                    finally { Time.EndFixedStep(); }
                }
                Lifecycle.CallAll(Lifecycle.kUpdate);
                Coroutines.Resume(false);
                Coroutines.RunInvokes();
                Animation.AdvanceAll(Time.deltaTime);
                Lifecycle.CallAll(Lifecycle.kLateUpdate);
                Lifecycle.endOfFrame = true;
                Coroutines.Resume(true);
                Lifecycle.RunPendingDestroys();
                if (Lifecycle.pendingScene != null) Lifecycle.LoadScene(Lifecycle.pendingScene);
                Lifecycle.Compact();
            }
            finally { Lifecycle.inFrame = Lifecycle.endOfFrame = false; }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
        public static void KeyDown(KeyCode key) { Input.s_NextFrameKeys.Add(key); }
        public static Vector3 acceleration { get { return Input.s_Acceleration; } set { Input.s_Acceleration = value; } }

        public static void SetScreen(int width, int height)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>What Application.Quit() does after writing PlayerPrefs (default: nothing).</summary>
        public static Action onQuit;

        /// <summary>Destroys every object (DontDestroyOnLoad ones and prefabs too), forgets the registered prefabs and
        /// resets Time, Input, Screen, platform, the PlayerPrefs cache, the world's settings
        /// (gravity, render and quality settings) and the active scene; the registered scene
        /// builders stay. Tests call it first.</summary>
        public static void Reset()
        {
            Lifecycle.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            SetScreen(1280, 720);
            platform = RuntimePlatform.Android;
            PlayerPrefs.ResetCache();
            WorldState.Reset();
        }
    }
}
