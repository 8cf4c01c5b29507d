/*
 * Time helpers: slow motion that scales the physics step along with timeScale, and coroutines that
 * wait on scaled time, real time, a frame count or a keypress before resuming or running an
 * action.
 */
using System;
using UnityEngine;
using System.Collections;

public static class TimeUtils {
	/// <summary>
	/// Captured once when the class is first used, so repeated SetSlowmotion calls always scale
	/// from that value and never compound.
	/// </summary>
	static readonly float _baseFixedDeltaTime;

	static TimeUtils() {
		_baseFixedDeltaTime = Time.fixedDeltaTime;
	}

	public static void SetSlowmotion(float scale) {
		Time.timeScale = scale;
		Time.fixedDeltaTime = scale * _baseFixedDeltaTime;
	}

	public static void StopSlowMotion() {
		SetSlowmotion(1f);
	}

	public static IEnumerator WaitForSeconds(float time, float minTime) {
		var endTime = Time.time + time;
		var minEndTime = Time.realtimeSinceStartup + minTime;
		while(Time.time < endTime && !(Input.anyKeyDown && Time.realtimeSinceStartup > minEndTime)) yield return null;
	}

	public static IEnumerator WaitForRealSeconds(float time, bool waitWhenPaused = true) {
		var endTime = Time.realtimeSinceStartup + time;
		while(Time.realtimeSinceStartup < endTime) {
			// Paused frames push the deadline back by their unscaled length, so time spent at
			// timeScale zero is not counted.
			if(waitWhenPaused && Time.timeScale <= 0f) {
				endTime += Time.unscaledDeltaTime;
			}
			yield return null;
		}
	}

	public static IEnumerator WaitForFrames(int frames) {
		// Yields once per frame, and zero or negative counts finish at once.
		while(frames-- > 0) {
			yield return null;
		}
	}

	/// <summary>
	/// Wait some time, then invoke an action
	/// </summary>
	public static IEnumerator DelayedInvoke(float time, Action action) {
		yield return new WaitForSeconds(time);
		action();
	}
	/// <summary>
	/// Wait some time, then invoke an action. Ignores time scaling
	/// </summary>
	public static IEnumerator UnscaledDelayedInvoke(float time, Action action) {
		var endTime = Time.realtimeSinceStartup + time;
		while(Time.realtimeSinceStartup < endTime) {
			yield return null;
		}
		action();
	}
}
