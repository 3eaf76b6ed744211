// Stand-in for UnityEngine's SystemInfo, QualitySettings, AndroidJavaObject and AndroidJavaClass (see README): the device
// the stand-in plays is a phone with an accelerometer running at quality level 4 of 0..5; the Java side is the native ad,
// billing and analytics SDK, here only printed: each CallStatic prints "[Native] <class>.<method>(<args>)", and
// CallStatic<T> answers default(T) (false for bool), so nothing is ever reported as paid.
using System.Globalization;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsAccelerometer => true;
    }

    public static class QualitySettings
    {
        const int kDefaultLevel = 4;
        static int s_Level = kDefaultLevel;

        public static int GetQualityLevel() => s_Level;

        /// <summary>Used by the host to pick the device's level (0..5).</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => s_Level = Mathf.Clamp(index, 0, 5);

        internal static void ResetState() => s_Level = kDefaultLevel;
    }

    public class AndroidJavaObject
    {
        internal readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return default;
        }

        void Print(string methodName, object[] args)
        {
            var parts = new string[args == null ? 0 : args.Length];
            for (int i = 0; i < parts.Length; i++)
                parts[i] = args[i] == null ? "null" : args[i] is string s ? "\"" + s + "\"" : args[i] is bool b ? (b ? "true" : "false")
                    : System.Convert.ToString(args[i], CultureInfo.InvariantCulture);
            System.Console.WriteLine("[Native] " + m_ClassName + "." + methodName + "(" + string.Join(", ", parts) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
