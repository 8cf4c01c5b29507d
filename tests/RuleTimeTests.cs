/*
 * The tests drive the TimeManager, GameController.FreezeTime and TimeUtils, then read
 * Time.timeScale and the fixed step. Scale checks both values together, because the fixed step is
 * expected to follow the scale. Each test leaves time running at scale 1 or 0.5.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Time: scale modifiers, pause, freeze frames and slow motion.</summary>
public class RuleTimeTests : GameTest
{
    /// <summary>
    /// The fixed step is 0.02 times the scale, for example 0.005 at 0.25.
    /// </summary>
    private static void Scale(float expected)
    {
        Assert.Equal(expected, Time.timeScale, 4);
        Assert.Equal(0.02f * expected, Time.fixedDeltaTime, 3);
    }

    [Fact]
    public void SlowestModifierRulesUntilRemovedAndPauseStacksOnce()
    {
        var time = GameController.Instance.TimeManager;
        time.AddTimeScaleModifier(0.5f);
        // The slowest modifier wins while both are present.
        var slower = time.AddTimeScaleModifier(0.2f);
        Scale(0.2f);
        time.RemoveTimeScaleModifier(slower);
        Scale(0.5f);
        // Removing the same modifier twice changes nothing but logs a warning.
        time.RemoveTimeScaleModifier(slower);
        Scale(0.5f);
        Assert.Contains(Log, l => l.StartsWith("Warning: Tried to remove node"));

        time.Pause();
        // Pause doesn't stack, so one Resume undoes two Pause calls, and a second Resume changes
        // nothing.
        time.Pause();
        Assert.True(time.IsPaused);
        Assert.True(AudioListener.pause);
        Scale(0f);
        time.Resume();
        Assert.False(time.IsPaused);
        Assert.False(AudioListener.pause);
        Scale(0.5f);
        time.Resume();
        Scale(0.5f);

        time.Pause();
        // Clearing the modifiers also ends the pause and returns the scale to 1.
        time.ClearTimeModifiers();
        Assert.False(time.IsPaused);
        Scale(1f);
    }

    [Fact]
    public void FreezeStopsTimeForRealSecondsNotCountingPause()
    {
        var time = GameController.Instance.TimeManager;
        var scales = new List<float>();
        GameController.Instance.FreezeTime(0.5f);
        for (int i = 0; i < 60; i++)
        {
            // Frames 10 to 21 are paused, so the freeze's 0.5 s of real time doesn't count them.
            if (i == 10) time.Pause();
            if (i == 22) time.Resume();
            Host.Frame();
            scales.Add(Time.timeScale);
        }
        // 30 frames frozen, 12 more paused, then time runs again.
        Assert.InRange(scales.IndexOf(1f), 42, 44);
        Assert.DoesNotContain(0f, scales.GetRange(scales.IndexOf(1f), 10));
    }

    [Fact]
    public void SlowMotionScalesThePhysicsStepAndRealSecondsWaitOutPauses()
    {
        TimeUtils.SetSlowmotion(0.25f);
        Scale(0.25f);
        TimeUtils.StopSlowMotion();
        Scale(1f);

        bool done = false;
        // The 0.5 s run at timeScale 0 isn't counted. 0.2 + 0.25 = 0.45 falls short, while 0.55
        // passes.
        GameController.Instance.StartCoroutine(Wait(TimeUtils.WaitForRealSeconds(0.5f), () => done = true));
        Host.Run(0.2f);
        Time.timeScale = 0f;
        Host.Run(0.5f);
        Time.timeScale = 1f;
        Host.Run(0.25f);
        Assert.False(done);
        Host.Run(0.1f);
        Assert.True(done);
    }

    /// <summary>
    /// Wait runs routine to its end and then calls then.
    /// </summary>
    private static System.Collections.IEnumerator Wait(System.Collections.IEnumerator routine, System.Action then)
    {
        yield return GameController.Instance.StartCoroutine(routine);
        then();
    }
}
