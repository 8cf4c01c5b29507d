/*
 * Builds a GoTween that starts paused and is kept after it completes, so the caller can play it
 * later or run it again.
 */
using System;
using UnityEngine;

public static class TweenUtils {
	public static GoTween PausedTween(UnityEngine.Object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null) {
		var tween = new GoTween(target, duration, config, onComplete) { autoRemoveOnComplete = false };
		tween.pause();
		return tween;
	}
}
