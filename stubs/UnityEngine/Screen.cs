// Stand-in for UnityEngine's Screen (see README): the size the host gives with Host.SetScreen (default 1280 x 720).
namespace UnityEngine
{
    public static class Screen
    {
        internal static int s_Width = 1280, s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
    }
}
