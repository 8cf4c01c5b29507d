/*
 * Shows Unity's log output in a Text field that survives scene loads. It registers UnityLog as the
 * log callback, registers it again one frame after each level load, and clears it when destroyed.
 * Each message goes on a new line, tinted by severity.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsoleUI : MonoBehaviour {

	[SerializeField]
	private Text _text;
	[SerializeField]
	private DebugConsole _dbg;

	void Start() {
		DontDestroyOnLoad(gameObject);
		Application.RegisterLogCallback(UnityLog);
	}

	IEnumerator OnLevelWasLoaded(int level) {
		yield return null;
		Application.RegisterLogCallback(UnityLog);
	}

	void OnDestroy() {
		Application.RegisterLogCallback(null);
	}

	public void AddText(string text) {
		_text.text += "\n" + text;
	}
	public void AddText(string text, params object[] args) {
		AddText(string.Format(text, args));
	}

	void UnityLog(string condition, string stackTrace, LogType type) {
		// Only exceptions and warnings add a stack trace. Errors and asserts fall to the last
		// branch and show just the message.
		if(type == LogType.Exception) {
			AddText("<color=red>{1} {0}</color>", condition, type);
			AddText(stackTrace);
		}
		else if(type == LogType.Warning) {
			AddText("<color=yellow>{1} {0}</color>", condition, type);
			AddText(stackTrace);
		}
		else if(type == LogType.Log) {
			AddText("<i>{0}</i>", condition);
		}
		else {
			AddText("<{1}> {0}", condition, type);
		}
	}
}
