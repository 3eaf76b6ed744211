// Stand-in for UnityEngine's Application and RuntimePlatform (see README): the platform is what the host sets
// (Host.platform, default Android); Quit writes PlayerPrefs, as Unity does on quitting, then runs Host.onQuit.
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.platform; } }

        public static void Quit()
        {
            PlayerPrefs.SaveIfLoaded();
            Host.onQuit?.Invoke();
        }
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }
}
