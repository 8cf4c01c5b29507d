/*
 * Counts a localized number up or down over time. FormatIntAnimated cancels any running count and
 * starts CountRoutine. Each frame the routine eases from the start value to the end value and
 * reformats the text through the inherited Format only when the rounded value changes. It plays
 * the optional AudioSource tick at most once per _minAudioInterval. The end value is always
 * written last and passed to the completion callback, even when start equals end and no animation
 * runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class AnimatedNumberTextLocalizer : TextLocalizer
{
    private AudioSource _audio;
    private int _previousValue;

    [SerializeField]
    private float _minAudioInterval = 0.1f;

    protected override void Awake()
    {
        base.Awake();

        _audio = GetComponent<AudioSource>();
    }

    public void StopAnimation()
    {
        StopAllCoroutines();
    }

    public void FormatIntAnimated(int endValue, int startValue = 0, float duration = 0.5f, Action<int> completedAction = null)
    {
        StopAnimation();
        StartCoroutine(CountRoutine(endValue, startValue, duration, completedAction));
    }

    private IEnumerator CountRoutine(int endValue, int startValue, float maxDuration, Action<int> completedAction = null)
    {
        if (startValue != endValue)
        {
            var endTime = Time.time + maxDuration;

            // Sentinel so the first eased value is treated as new and gets written.
            _previousValue = int.MinValue;

            var nextAudioTime = _minAudioInterval;

            while (Time.time <= endTime)
            {
                // t runs from 0 at the start to 1 at endTime; e.g. duration 0.5 with 0.25 s left
                // gives t = 0.5, and SmoothStep from 0 to 100 then rounds to 50.
                var t = 1 - (endTime - Time.time)/maxDuration;
                var value = Mathf.RoundToInt(Mathf.SmoothStep(startValue, endValue, t));

                if (value != _previousValue)
                {
                    Format(value);
                    _previousValue = value;

                    if (_audio != null)
                    {
                        if (Time.time > nextAudioTime)
                        {
                            _audio.Play();
                            nextAudioTime = Time.time + _minAudioInterval;
                        }
                    }
                }

                yield return null;
            }

            // One final tick marks the end of a count that actually moved.
            if (_audio != null)
            {
                _audio.Play();
            }
        }

        // Written unconditionally so the label ends exactly on endValue even if the last frame
        // rounded short.
        Format(endValue);

        if (completedAction != null)
        {
            completedAction.Invoke(endValue);
        }
    }
}
