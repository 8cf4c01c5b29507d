// Stands in for the engine's device APIs: Handheld, SystemInfo and the SystemLanguage, ThreadPriority and activity indicator enums.
using System;

namespace UnityEngine
{
    public enum AndroidActivityIndicatorStyle { Large = 0 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1 }

    public enum SystemLanguage
    {
        Dutch, English, French, German, Italian, Polish, Portuguese, Russian, Spanish, Unknown
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void Vibrate() { }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
    }
}
