/*
 * Maps Unity system languages to .NET CultureInfo objects. Seven languages get a fixed regional
 * culture, Unknown gets the invariant culture, and any other language throws.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Assertions;

public static class LocalizationUtils 
{
    public static CultureInfo GetCultureInfo(SystemLanguage systemLanguage)
    {
        switch (systemLanguage)
        {
            case SystemLanguage.Dutch:
                return new CultureInfo("nl-NL");
            case SystemLanguage.English:
                // English maps to the British culture, so culture-aware formatting follows UK
                // conventions such as day-month date order.
                return new CultureInfo("en-GB");
            case SystemLanguage.French:
                return new CultureInfo("fr-FR");
            case SystemLanguage.German:
                return new CultureInfo("de-DE");
            case SystemLanguage.Italian:
                return new CultureInfo("it-IT");
            case SystemLanguage.Russian:
                return new CultureInfo("ru-RU");
            case SystemLanguage.Spanish:
                return new CultureInfo("es-ES");
            case SystemLanguage.Unknown:
                // Unknown falls back to the invariant culture rather than throwing.
                return CultureInfo.InvariantCulture;
            default:
                // Any language outside this list throws, so callers must catch this or pass only
                // the listed languages.
                throw new ArgumentOutOfRangeException("systemLanguage");
        }
    }
}
