using System.Collections.Generic;
using UnityEngine;

public class FlurryWrapper : MonoBehaviour {
	
	[SerializeField]
	private string _iOSAPIKey;
	
	[SerializeField]
	private string _androidAPIKey;

	[SerializeField]
	private bool _initializeAds;

	// Using this when initialising, this gameobject will not
	// be destroyed if a new scene is loaded.
	private void Start() {
#if !UNITY_EDITOR
	#if UNITY_ANDROID
		FlurryAndroid.onStartSession(_androidAPIKey, _initializeAds, false);
	#endif
#endif
        DontDestroyOnLoad(gameObject);
	}
	
	// Logging a single event.
	public static void logEvent(string eventName, bool isTimed = false) {
		#if UNITY_ANDROID
    	FlurryAndroid.logEvent(eventName, isTimed);
    	#endif
    }
	
	// Logging an event that has some numerical value.
	public static void logEvent(string eventName, float eventValue, bool isTimed = false) {
		#if UNITY_ANDROID
		int colonIndex = eventName.IndexOf(':');
		string eventNameSub = (colonIndex == -1) ? eventName : eventName.Substring(colonIndex + 1);
		var eventParameters = new Dictionary<string, string>();
		eventParameters.Add(eventNameSub, eventValue.ToString("r"));
    	FlurryAndroid.logEvent(eventName, eventParameters, isTimed);
    	#endif
    }
	
	// Ending a timed event with the given name.
	public static void endTimedEvent(string eventName) {
		#if UNITY_ANDROID
    	FlurryAndroid.endTimedEvent(eventName);
    	#endif
	}
}
