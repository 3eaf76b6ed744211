// Part of the UnityEngine stand-in (see README), no Unity API: puts the world's static settings back to their defaults.
namespace UnityEngine
{
    internal static class WorldState
    {
        /// <summary>For Host.Reset: Physics.gravity, RenderSettings and the quality level back to their defaults; trigger
        /// contacts forgotten.</summary>
        internal static void Reset()
        {
            Physics.ResetState();
            RenderSettings.ResetState();
            QualitySettings.ResetState();
        }
    }
}
