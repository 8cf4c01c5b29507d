/*
 * Keeps one DebugConsole asset as the static Instance and sends Log calls to an on-screen
 * DebugConsoleUI, reusing one already in the scene or instantiating the prefab when none is there.
 * Log calls compile away unless CONSOLE_ENABLED is defined.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DebugConsole : ScriptableObject {
	[SerializeField]
	private DebugConsoleUI _consoleUIPrefab;

	private DebugConsoleUI _consoleUI;

	public static DebugConsole Instance {
		get;
		private set;
	}

	void OnEnable()
	{
		hideFlags = HideFlags.None;
		// Only the first asset to be enabled becomes Instance, and later ones leave it unchanged.
		if(Instance == null) {
			Instance = this;
		}
	}

	[Conditional("CONSOLE_ENABLED")]
	public static void Log(string text, params object[] args)
	{
		if(Instance == null) {
			return;
		}
		if(Instance._consoleUI == null) {
			Instance.SpawnConsole();
		}
		Instance._consoleUI.AddText(string.Format(text, args));
	}

	void SpawnConsole()
	{
		var loadedConsole = FindObjectOfType<DebugConsoleUI>();
		if(loadedConsole == null) {
			_consoleUI = (DebugConsoleUI)Instantiate(_consoleUIPrefab);
			Debug.Log("Spawning " + _consoleUIPrefab);
		}
		else {
			_consoleUI = loadedConsole;
		}
	}
}
