// Stand-in for UnityEngine's Debug (see README): messages go to standard output as "[Log] msg", "[Warning] msg" and
// "[Error] msg".
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }

        static void Write(string level, object message)
        {
            System.Console.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
        }
    }
}
