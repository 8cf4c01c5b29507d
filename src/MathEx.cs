/*
 * Rounds to the nearest multiple of round. For example, 17 with 5 gives 3.4, which rounds to 3 and
 * returns 15.
 */
using UnityEngine;

public static class MathEx {
	public static int RoundToInt(float value, int round) {
		return Mathf.RoundToInt(value / round) * round;
	}
}
