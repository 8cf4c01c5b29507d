/*
 * Combines time-scale requests into Time.timeScale. Callers add float modifiers and keep the
 * returned node as a handle for removal, and the effective scale is the smallest modifier, or 1
 * when there are none. Pausing adds a 0 modifier and pauses the AudioListener. FreezeRoutine adds
 * a 0 modifier for a span of real time that doesn't count paused time. fixedDeltaTime is scaled
 * along with timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TimeManager
{
    public static readonly float DefaultFixedDeltaTime;

    static TimeManager()
    {
        // Captured when the class is first used, so later scales are relative to the
        // fixedDeltaTime at that moment.
        DefaultFixedDeltaTime = Time.fixedDeltaTime;
    }

    private LinkedListNode<float> _pauseModifier;

    private readonly LinkedList<float> _timeScaleModifiers = new LinkedList<float>();

    /*   PAUSE   */

    public bool IsPaused
    {
        // A removed node's List becomes null, so this is false after Resume or ClearTimeModifiers.
        get { return _pauseModifier != null && _pauseModifier.List != null; }
    }

    public void SetPaused(bool pause)
    {
        if (pause)
        {
            Pause();
        }
        else
        {
            Resume();
        }
    }

    public void Pause()
    {
        if (IsPaused)
        {
            return;
        }

        AudioListener.pause = true;
        _pauseModifier = AddTimeScaleModifier(0);
    }

    public void Resume()
    {
        if (!IsPaused)
        {
            return;
        }

        AudioListener.pause = false;
        RemoveTimeScaleModifier(_pauseModifier);
    }

    /*   MODIFIERS   */

    public LinkedListNode<float> AddTimeScaleModifier(float scale)
    {
        var node = _timeScaleModifiers.AddLast(scale);
        UpdateTimeScaleWithModifiers();
        return node;
    }

    public void RemoveTimeScaleModifier(LinkedListNode<float> node)
    {
        if (node.List != _timeScaleModifiers)
        {
            Debug.LogWarning("Tried to remove node that belonged to another list or what was removed already");
            return;
        }
        _timeScaleModifiers.Remove(node);
        UpdateTimeScaleWithModifiers();
    }

    public void ClearTimeModifiers()
    {
        _timeScaleModifiers.Clear();
        UpdateTimeScaleWithModifiers();
    }

    private void UpdateTimeScaleWithModifiers()
    {
        SetTimeScale(GetModifiedTimeScale());
    }

    private float GetModifiedTimeScale()
    {
        if (_timeScaleModifiers.First == null)
        {
            return 1f;
        }

        // For example, modifiers 0.5 and 0.2 give 0.2, and a pause modifier of 0 overrides them
        // all.
        return _timeScaleModifiers.Min();
    }

    private void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
        // Keeps the number of physics steps per scaled second constant: with a default of 0.02 s
        // and a scale of 0.5, the step becomes 0.01 s.
        Time.fixedDeltaTime = DefaultFixedDeltaTime * scale;
    }

    public IEnumerator FreezeRoutine(float freezeDuration)
    {
        // The freeze starts one frame after StartCoroutine is called.
        yield return null;

        var node = AddTimeScaleModifier(0);

        // Uses real time, since scaled time stops under the 0 modifier.
        float endTime = Time.realtimeSinceStartup + freezeDuration;

        while (Time.realtimeSinceStartup < endTime)
        {
            if (IsPaused)
            {
                // Paused frames push the end time back, so time spent paused doesn't count toward
                // the freeze.
                endTime += Time.unscaledDeltaTime;
            }
            yield return null;
        }
        RemoveTimeScaleModifier(node);
    }
}
