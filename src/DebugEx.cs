/*
 * Editor-only debug drawing and assertions. Every method carries Conditional("UNITY_EDITOR"), so
 * the calls and their argument evaluation disappear from player builds. Lines go through
 * Debug.DrawLine and stay visible for duration seconds, or for one frame when duration is zero.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class DebugEx {
	[Conditional("UNITY_EDITOR")]
	public static void DrawScreenline(Vector3 from, Vector3 to, Color color, float duration = 0, Camera camera = null) {
		// Both screen points are placed on the near clip plane because the z passed to
		// ScreenToWorldPoint is the distance from the camera. The false depthTest keeps scene
		// geometry from hiding the line.
		var cam = camera ?? Camera.main;
		from.z = cam.nearClipPlane;
		to.z = cam.nearClipPlane;

		Debug.DrawLine(cam.ScreenToWorldPoint(from), cam.ScreenToWorldPoint(to), color, duration, false);
	}
	[Conditional("UNITY_EDITOR")]
	public static void DrawArrow(Vector3 from, Vector3 to, float arrowheadSize) {
	}

	[Conditional("UNITY_EDITOR")]
	public static void DrawArrow(Vector3 from, Vector3 to, float arrowheadSize, Color color, float duration = 0) {
		Debug.DrawLine(from, to, color, duration);
		var dir = (to - from).normalized;
		// Each head stroke steps back arrowheadSize along the shaft and out sideways along up×dir,
		// so the head lies flat in the horizontal plane. A vertical shaft makes the cross product
		// zero, so both strokes fall onto the shaft.
		Debug.DrawLine(to, (Vector3.Cross(Vector3.up, dir) * arrowheadSize + to - dir * arrowheadSize), color, duration);
		Debug.DrawLine(to, (-Vector3.Cross(Vector3.up, dir) * arrowheadSize + to - dir * arrowheadSize), color, duration);
	}

	[Conditional("UNITY_EDITOR")]
	public static void DrawArrowRay(Vector3 start, Vector3 direction, float arrowheadSize, Color color, float duration = 0) {
	}

	[Conditional("UNITY_EDITOR")]
	public static void DrawCross(Vector3 pos, Vector3 size, Color color, float duration = 0) {
		// Each half-extent runs both ways from pos, so each arm spans twice size on its axis.
		var x = Vector3.left * size.x;
		var y = Vector3.up * size.y;
		var z = Vector3.forward * size.z;
		Debug.DrawLine(pos + x, pos - x, color, duration);
		Debug.DrawLine(pos + y, pos - y, color, duration);
		Debug.DrawLine(pos + z, pos - z, color, duration);
	}

	[Conditional("UNITY_EDITOR")]
	public static void DrawCross(Vector3 pos, float size, Color color, float duration = 0) {
	}

	[Conditional("UNITY_EDITOR")]
	public static void DrawCross(Vector3 pos, Color color, float duration = 0) {
	}

	[Conditional("UNITY_EDITOR")]
	public static void Assert(bool condition, string message = "", Object context = null) {
		if(!condition) {
			Debug.LogError(string.Format("<b>Assertion failed:</b> {0}", message), context);
		}
	}
}
