/*
 * Vector3 helpers for detailed formatting, per-axis clamping and random picks. Vector3 is a
 * struct, so the Replace methods change only their own parameter copy and return it.
 */
using UnityEngine;

public static class Vector3Ex {
	public static string ToDetailedString(this Vector3 vec, int detail = 4) {
		var format = "F" + detail;
		return string.Format("({0}, {1}, {2})", vec.x.ToString(format), vec.y.ToString(format), vec.z.ToString(format));
	}
	public static Vector3 Clamp(this Vector3 vec, Vector3 min, Vector3 max) {
		return new Vector3() { x = Mathf.Clamp(vec.x, min.x, max.x), y = Mathf.Clamp(vec.y, min.y, max.y), z = Mathf.Clamp(vec.z, min.z, max.z) };
	}
	public static Vector3 Range(Vector3 min, Vector3 max) {
		// Each axis is drawn separately from UnityEngine.Random, whose float Range includes both
		// ends.
		var x = Random.Range(min.x, max.x);
		var y = Random.Range(min.y, max.y);
		var z = Random.Range(min.z, max.z);
		return new Vector3(x, y, z);
	}
	public static Vector3 ReplaceX(this Vector3 lhs, float val) {
		lhs.x = val;
		return lhs;
	}
	public static Vector3 ReplaceY(this Vector3 lhs, float val) {
		lhs.y = val;
		return lhs;
	}
	public static Vector3 ReplaceZ(this Vector3 lhs, float val) {
		lhs.z = val;
		return lhs;
	}
}
