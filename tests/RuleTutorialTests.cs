/*
 * Each test loads a scene that has tutorial phases and sequences, triggers or presets progress,
 * and then reads the prefs and which tutorial components are active. Restart carries the prefs
 * over into a new start, so a later load resumes after a finished phase.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tutorial progress: completed sequences and phases are kept in the prefs and resumed.</summary>
public class RuleTutorialTests : GameTest
{
    /// <summary>
    /// The names are sorted so the comparison doesn't depend on the order Host.Find returns.
    /// </summary>
    private static string[] Active<T>() where T : Component { return Host.Find<T>().Select(c => c.name).OrderBy(n => n).ToArray(); }

    [Fact]
    public void FinishedPhaseIsKeptAndTheNextStartResumesAfterIt()
    {
        Do("load Debug");
        Host.Run(0.2f);
        Do("key A");
        Host.Run(1.5f);
        // Key A finishes the first debug phase, which sets TEST:A and the phase to 1 but not
        // TUTORIAL_SHOWN.
        Assert.Equal(1, PlayerPrefs.GetInt("TEST:A"));
        Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_PHASE_DEBUG"));
        Assert.False(PlayerPrefs.HasKey("TUTORIAL_SHOWN"));
        Assert.False(InGameTutorialManager.IsInitialTutorialCompleted()); // the game's tutorial, not this scene's

        Restart();
        Do("load Debug");
        Host.Run(0.2f);
        // After the restart, only phase C is active.
        Assert.Equal(new[] { "TestPhaseC" }, Active<TutorialPhase>());
        Do("key C");
        Host.Run(1.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("TUTORIAL_PHASE_DEBUG"));
        // Finishing phase C sets the phase to 2 and TUTORIAL_SHOWN, and removes the manager.
        Assert.True(PlayerPrefs.HasKey("TUTORIAL_SHOWN"));
        Assert.Empty(Host.Find<InGameTutorialManager>());
    }

    [Fact]
    public void OldShownKeySkipsTheFirstPhaseAndCompletedSequencesStayHidden()
    {
        // Having the TUTORIAL_SHOWN key, even empty, sets the game phase to 1.
        PlayerPrefs.SetString("TUTORIAL_SHOWN", "");
        PlayerPrefs.SetInt("GOLDCARAVANSHIT", 1);
        Do("load Game");
        Host.Run(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_PHASE"));
        Assert.True(InGameTutorialManager.IsInitialTutorialCompleted());
        Assert.Equal(new[] { "LaterPhase" }, Active<TutorialPhase>());
        var sequences = Active<TutorialSequence>();
        // The GOLDCARAVANSHIT pref hides the gold sequence, while the TNT one stays.
        Assert.DoesNotContain("GoldCaravansHitTutorial", sequences);
        Assert.Contains("TNTCaravansHitTutorial", sequences);
        Assert.Equal(1f, Time.timeScale);
    }
}
