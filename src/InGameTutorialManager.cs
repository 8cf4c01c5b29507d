/*
 * Runs tutorial phases one at a time from a phase index stored in PlayerPrefs. Start activates the
 * current TutorialPhase, starts its detection and polls IsComplete each frame. It then deactivates
 * that phase and advances and saves the index. Outside the main game scene the key gets a scene
 * suffix, so each scene keeps its own progress. After the last phase it emits an event and
 * destroys its own object, and meanwhile the canvas alpha follows the leading panel's visibility.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Manages the in-game tutorial sequence.
/// </summary>
public class InGameTutorialManager : MonoBehaviour
{
	/// <summary>
	/// Only the presence of this key is read; it is written with an empty string when the saved
	/// index reaches the phase count.
	/// </summary>
	public const string _tutorialShownKey = "TUTORIAL_SHOWN";
	private const string _initialTutorialPhaseKey = "TUTORIAL_PHASE";

	[SerializeField]
	private TutorialPhase[] _tutorialPhases;

	[SerializeField]
	private int _startTutorialPhase;

	[SerializeField]
	private PanelTransition _leadingPanelTransition;

	private int _currentPhaseIndex;
	/// <summary>
	/// Start may append a scene suffix to this, so every PlayerPrefs read or write of the phase
	/// must come after that step.
	/// </summary>
	private string _tutorialPhaseKey = _initialTutorialPhaseKey;

	private CanvasGroup _canvasGroup;

	public static InGameTutorialManager CurrentTutorialManager
	{
		get;
		private set;
	}

	private TutorialPhase CurrentPhase
	{
		get
		{
			return _tutorialPhases[_currentPhaseIndex];
		}
	}

	void Awake()
	{
		_canvasGroup = GetComponent<CanvasGroup>();
	}

	private IEnumerator Start()
	{
		CurrentTutorialManager = this;

		// Outside the game scene the key becomes, for a scene named Garage, TUTORIAL_PHASE_GARAGE.
		if (Application.loadedLevelName != GameController.Instance.GameScene)
		{
			_tutorialPhaseKey += "_" + Application.loadedLevelName.ToUpper();
		}

		if (_leadingPanelTransition != null)
		{
			_leadingPanelTransition.OnVisibilityChanged += LeadingPanelTransitionOnOnVisibilityChanged;
		}

		// The order matters: the legacy check may write index 1, which the restore then reads
		// back.
		FixOldPlayerPrefsKey();
		RestorePhaseIndex();

		// Hide all phases to begin with
		for (int i = 0; i < _tutorialPhases.Length; i++)
		{
			_tutorialPhases[i].gameObject.SetActive(false);
		}

		while (_currentPhaseIndex < _tutorialPhases.Length)
		{
			Debug.Log(string.Format("Current phase {0}", _currentPhaseIndex));

			CurrentPhase.gameObject.SetActive(true);					// Show phase
			CurrentPhase.StartTriggerDetection();						// Start detection

			while (!CurrentPhase.IsComplete())							// Wait until phase completed
			{
				yield return null;
			}

			Debug.Log(string.Format("Phase {0} complete!", _currentPhaseIndex));

			CurrentPhase.StopTriggerDetection();						// Stop detection and ...
			CurrentPhase.gameObject.SetActive(false);					// Hide phase

			SetPhaseIndex(_currentPhaseIndex + 1);						// Switch to next phase
		}

		Debug.Log("All Tutorial phases complete");
		EventTracker.Emit("Game:AllTutorialPhasesCompleted");

		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (_leadingPanelTransition != null)
		{
			_leadingPanelTransition.OnVisibilityChanged -= LeadingPanelTransitionOnOnVisibilityChanged;
		}
	}

	private void FixOldPlayerPrefsKey()
	{
		if (PlayerPrefs.HasKey(_tutorialShownKey) && !PlayerPrefs.HasKey(_tutorialPhaseKey))
		{
			// A player with the shown flag but no phase key starts at phase 1, skipping phase 0.
			SetPhaseIndex(1);
		}
	}

	private void SetPhaseIndex(int phase)
	{
		if (phase == _tutorialPhases.Length)
		{
			Debug.Log("All tutorials done");
			PlayerPrefs.SetString(_tutorialShownKey, string.Empty);
		}

		// The index is clamped in memory but saved unclamped; RestorePhaseIndex clamps again on
		// load.
		_currentPhaseIndex = Mathf.Clamp(phase, 0, _tutorialPhases.Length);
		PlayerPrefs.SetInt(_tutorialPhaseKey, phase);
	}

	private void RestorePhaseIndex()
	{
		int index = 0;
		if (PlayerPrefs.HasKey(_tutorialPhaseKey))
		{
			index = PlayerPrefs.GetInt(_tutorialPhaseKey);
		}

		// Clamping to Length rather than Length - 1 lets a finished save restore as Length, so the
		// phase loop in Start is skipped.
		_currentPhaseIndex = Mathf.Clamp(index, 0, _tutorialPhases.Length);
	}

	private void LeadingPanelTransitionOnOnVisibilityChanged(bool visible)
	{
		_canvasGroup.alpha = visible ? 1f : 0f;
	}

	/// <summary>
	/// Returns true if the original 'test drive' tutorial has been completed
	/// </summary>
	/// <returns><c>true</c>, if initial tutorial completed, <c>false</c> otherwise.</returns>
	public static bool IsInitialTutorialCompleted()
	{
		// Reads only the unsuffixed key, so only main-scene progress counts; any saved index above
		// 0 means phase 0 was finished.
		return PlayerPrefs.HasKey(_initialTutorialPhaseKey)
		    && PlayerPrefs.GetInt(_initialTutorialPhaseKey) > 0;
	}
}
