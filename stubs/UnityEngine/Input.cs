// Stand-in for UnityEngine's Input, Gyroscope and KeyCode (see README): the host sets what the device reports (keys
// down in the next frame, acceleration) through Host.KeyDown and Host.acceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_NextFrameKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static Vector3 s_Acceleration;
        static readonly Gyroscope s_Gyro = new Gyroscope();

        /// <summary>True during the frame after Host.KeyDown(key).</summary>
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        /// <summary>The host sets no axes: always 0.</summary>
        public static float GetAxis(string axisName) { return 0f; }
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
        Escape = 27,
    }
}
