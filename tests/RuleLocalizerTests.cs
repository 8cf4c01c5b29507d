/*
 * The test loads a made-up en-GB language file into a fresh Localizer and checks how it is parsed,
 * what lookups return, and what they log or throw. The private static instance is saved first and
 * restored afterwards, so the rest of the game keeps its Localizer.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The language file's parsing and the lookups' errors.</summary>
public class RuleLocalizerTests : GameTest
{
    /// <summary>
    /// This reads the private static _instance, so the test can clear it and later restore it.
    /// </summary>
    private static readonly FieldInfo Instance = typeof(Localizer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>A first Initialize, as at the game's start, on the given en-GB file.</summary>
    private static void Load(string text)
    {
        // The instance is cleared so Initialize behaves as the first call.
        Instance.SetValue(null, null);
        Host.RegisterResource("Language/en-GB", Host.Set(new TextAsset(), "m_text", text));
        ScriptableObject.CreateInstance<Localizer>().Initialize();
    }

    [Fact]
    public void LanguageFileParsesAndLookupsReportTheirErrors()
    {
        var game = Instance.GetValue(null);
        try
        {
            Host.Language = SystemLanguage.French; // no fr-FR file: en-GB instead, with an error
            // Comment and blank lines are skipped. The escaped \n becomes a real newline, trailing
            // spaces and \r are trimmed, and a third field after the second bar is dropped.
            Load("// the strings\n\n  \t\ntitle|Hello\\nworld \r\nscore|Score: {0}|dropped\n");
            Assert.Contains(Log, l => l.StartsWith("Error: Text file for <b>Language/fr-FR</b> not found!"));
            Assert.Equal("Hello\nworld", Localizer.Localize("[title]"));
            Assert.Equal("Score: 7", Localizer.Localize("[score]", 7));

            // An unknown tag returns its name without brackets, with or without arguments, and
            // logs an error.
            Assert.Equal("nope", Localizer.Localize("[nope]"));
            Assert.Equal("nope", Localizer.Localize("[nope]", 7));
            Assert.Contains(Log, l => l.StartsWith("Error:") && l.Contains("unknown tag 'nope'"));

            // A line with no bar throws IndexOutOfRangeException. A repeated key throws
            // ArgumentException.
            Assert.Throws<IndexOutOfRangeException>(() => Load("title|Hello\nno bar here\n"));
            Assert.Throws<ArgumentException>(() => Load("title|Hello\ntitle|again\n"));
        }
        finally
        {
            Host.Language = SystemLanguage.English;
            Instance.SetValue(null, game);
        }
    }
}
