// Stand-in for UnityEngine's Random (see README): one shared generator (System.Random); InitState(seed) restarts it.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Generator = new System.Random();

        public static void InitState(int seed) { s_Generator = new System.Random(seed); }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(s_Generator.Next() / (double)(int.MaxValue - 1));

        /// <summary>A float between min and max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max) (max excluded); min if they are equal; in (max, min] if max is below min.</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return s_Generator.Next(min, max);
            if (min == max) return min;
            return max + 1 + s_Generator.Next(0, min - max);
        }
    }
}
