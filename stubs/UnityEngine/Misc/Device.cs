// Stands in for the engine's device APIs: Handheld, SystemInfo and the SystemLanguage, ThreadPriority and activity indicator enums.
using System;

namespace UnityEngine
{
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Handheld
    {
        // Host-facing state: the chosen indicator style, whether it spins, how often the device vibrated.
        internal static AndroidActivityIndicatorStyle s_indicatorStyle = AndroidActivityIndicatorStyle.DontShow;
        internal static bool s_indicatorOn;
        internal static int s_vibrations;

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { s_indicatorStyle = style; }
        public static void StartActivityIndicator() { s_indicatorOn = true; }
        public static void StopActivityIndicator() { s_indicatorOn = false; }
        public static void Vibrate() { s_vibrations++; }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
    }
}
