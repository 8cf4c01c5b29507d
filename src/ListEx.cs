/*
 * List helpers that share one System.Random seeded from the current millisecond, so shuffles and
 * picks change between runs and cannot be reproduced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class ListEx {
	static System.Random _rnd;
	static ListEx()
	{
		_rnd = new System.Random(DateTime.Now.Millisecond);
	}

	/// <summary>
	/// Fisher–Yates: walking n down from the end, each step swaps slot n with a random k in [0, n],
	/// so every ordering is equally likely.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		var n = list.Count;
		while(n > 1)
		{
			n--;
			var k = _rnd.Next(n + 1);
			var value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	public static T ElementAtCycled<T>(this IList<T> list, int i) {
		if(list.Count == 0) {
			return default(T);
		}
		if(list.Count == 1) {
			return list[0];
		}
		// Wraps i into range by adding or subtracting Count repeatedly. For example, Count 3 and i
		// -4 gives -1, then 2.
		while(i >= list.Count) {
			i -= list.Count;
		}

		while(i < 0) {
			i += list.Count;
		}
		return list[i];
	}

	public static T PickElement<T>(this IList<T> list) {
		var count = list.Count;
		if(count > 0) {
			return list[_rnd.Next(count)];
		}
		else {
			throw new Exception("Tried to pick a random element from a list without entries");
		}
	}

	public static string ToNiceString<T>(this IList<T> list) {
		return "[" + string.Join(",", list.Select(t => t.ToString()).ToArray()) + "]";
	}
}
