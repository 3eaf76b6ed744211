// Stand-in for UnityEngine's Input, Gyroscope and KeyCode (see README): the host sets what the device reports (keys
// down in the next frame, axes, acceleration) through Host.KeyDown, Host.SetAxis and Host.acceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_NextFrameKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_Acceleration;
        static readonly Gyroscope s_Gyro = new Gyroscope();

        /// <summary>True during the frame after Host.KeyDown(key).</summary>
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static Vector3 acceleration { get { return s_Acceleration; } }
        public static Gyroscope gyro { get { return s_Gyro; } }

        internal static void BeginFrame()
        {
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_NextFrameKeys);
            s_NextFrameKeys.Clear();
        }

        internal static void Reset()
        {
            s_NextFrameKeys.Clear();
            s_KeysDown.Clear();
            s_Axes.Clear();
            s_Acceleration = Vector3.zero;
            s_Gyro.enabled = false;
        }
    }

    public class Gyroscope
    {
        internal Gyroscope() { }
        public bool enabled { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319, Mouse0 = 323,
    }
}
