// Stand-in for UnityEngine.SceneManagement (see README): LoadScene destroys every scene object except the
// DontDestroyOnLoad ones and runs the builder the host registered for that name (Host.RegisterScene); inside a frame
// the load happens at the end of that frame. GetActiveScene().name is the last loaded scene's name.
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
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Lifecycle.activeScene); }
    }
}
