// Stand-in for UnityEngine.SceneManagement (see README): LoadScene destroys every scene object except the
// DontDestroyOnLoad ones and runs the builder the host registered for that name (Host.RegisterScene); as in Unity, the
// load waits for the end of the current frame (asked for between frames, it happens before the next frame runs).
// GetActiveScene().name is the last loaded scene's name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Lifecycle.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene(Lifecycle.activeScene); }
    }
}
