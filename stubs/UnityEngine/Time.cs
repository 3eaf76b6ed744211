// Stand-in for UnityEngine's Time (see README): a fixed-step clock. Each frame of the host's loop is 0.02 s of real
// time and 0.02 * timeScale of scaled time; FixedUpdate steps of fixedDeltaTime follow scaled time, so timeScale 0
// stops scaled time and FixedUpdate but not real time. Inside FixedUpdate, time and deltaTime are the fixed step's.
namespace UnityEngine
{
    public static class Time
    {
        internal const float kFrameLength = 0.02f;
        internal static double s_Time, s_FixedTime, s_Unscaled, s_FixedAccumulator;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f, s_FixedDeltaTime = kFrameLength;

        public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { if (value > 0f) s_FixedDeltaTime = value; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }

        // a new frame: advances the clocks and returns how many fixed steps it runs
        internal static int BeginFrame()
        {
            s_FrameCount++;
            s_DeltaTime = kFrameLength * s_TimeScale;
            s_UnscaledDeltaTime = kFrameLength;
            s_Time += s_DeltaTime;
            s_Unscaled += kFrameLength;
            s_FixedAccumulator += s_DeltaTime;
            int steps = 0;
            while (s_FixedAccumulator >= s_FixedDeltaTime - 1e-6)
            {
                s_FixedAccumulator -= s_FixedDeltaTime;
                steps++;
            }
            return steps;
        }

        internal static void BeginFixedStep() { s_InFixedStep = true; s_FixedTime += s_FixedDeltaTime; }
        internal static void EndFixedStep() { s_InFixedStep = false; }

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_Unscaled = s_FixedAccumulator = 0;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = kFrameLength;
        }
    }
}
