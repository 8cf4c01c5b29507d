using UnityEngine;

public static class PlatformEx {
	public static bool IsIPad() {
#if UNITY_IOS && !UNITY_EDITOR
		return UnityEngine.iOS.Device.generation.ToString().StartsWith("iPad");
#else
		return false;
#endif
	}
}
