/*
 * Subclasses detect their trigger and raise OnTriggered. A caller then yields on
 * WaitForTutorialToComplete, which marks the sequence running and starts RunTutorial through a
 * wrapper that clears IsRunning when the run ends; completion is saved only after that. Inside
 * RunTutorial, subclasses use the helpers to show one panel at a time, pulse objects, slow time
 * through the shared TimeManager, and wait on predicates, launch statistics or tracked events.
 * RestartTutorial tears down that panel, ping and time state and starts the wrapper again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of a tutorial sequence: detects its trigger, runs its panels and waits, and stays completed
/// (in PlayerPrefs under its ID) once it has run to the end.
/// </summary>
public abstract class TutorialSequence : MonoBehaviour
{
	[SerializeField]
	protected GameState _gameState;

	[SerializeField]
	protected float _slowDown = 0.2f;

	[SerializeField]
	protected float _readPanelTime = 2.5f;

	[SerializeField]
	protected float _shortReadPanelTime = 1.5f;

	[SerializeField]
	private float _pingScale = 0.2f;

	protected TimeManager _timeManager;

	private PanelTransition _currentPanel;
	private readonly Dictionary<Transform, Vector3> _pingedScales = new Dictionary<Transform, Vector3>();

	public event Action<TutorialSequence> Triggered;

	public abstract string ID { get; }

	public virtual bool IsBlocking
	{
		get
		{
			return true;
		}
	}

	public bool IsCompleted
	{
		get
		{
			// GetInt gives 0 for a missing key, so a sequence that has never finished counts as
			// not completed.
			return PlayerPrefs.GetInt(ID) == 1;
		}

		protected set
		{
			PlayerPrefs.SetInt(ID, value ? 1 : 0);
		}
	}

	public bool IsRunning { get; private set; }

	public abstract void StartTriggerDetection();

	public abstract void StopTriggerDetection();

	protected abstract IEnumerator RunTutorial();

	protected virtual void Start()
	{
		// _timeManager is set only here, so the time helpers and RestartTutorial need Start to
		// have run first.
		_timeManager = GameController.Instance.TimeManager;
	}

	protected virtual void OnDestroy()
	{
	}

	protected void OnTriggered()
	{
		if (Triggered != null)
		{
			Triggered(this);
		}
	}

	public IEnumerator WaitForTutorialToComplete()
	{
		IsRunning = true;
		// The wrapper, not RunTutorial itself, clears IsRunning, so RestartTutorial can stop the
		// run and start it again while this loop keeps waiting.
		StartCoroutine(RunTutorialToEnd());

		while (IsRunning)
		{
			yield return null;
		}

		IsCompleted = true;
	}

	/// <summary>
	/// Runs a running tutorial again from its start, dropping its panel, pings and slowed time.
	/// </summary>
	public void RestartTutorial()
	{
		if (!IsRunning)
		{
			return;
		}

		// This ends every PingRoutine and any slow-time wait mid-way, so the steps below restore
		// the pulsed scales and drop the time modifiers those waits would have removed.
		StopAllCoroutines();
		HideCurrentPanel();
		// The keys are copied first because StopPingingObject removes entries from the dictionary
		// being looped over.
		foreach (Transform target in new List<Transform>(_pingedScales.Keys))
		{
			StopPingingObject(target);
		}
		_timeManager.ClearTimeModifiers();
		StartCoroutine(RunTutorialToEnd());
	}

	private IEnumerator RunTutorialToEnd()
	{
		yield return StartCoroutine(RunTutorial());
		IsRunning = false;
	}

	protected void ShowPanel(PanelTransition panel)
	{
		// Calling this with the panel already shown calls Show on it again without hiding it
		// first.
		if (_currentPanel != panel)
		{
			HideCurrentPanel();
		}

		_currentPanel = panel;
		_currentPanel.Show();
	}

	protected void HideCurrentPanel()
	{
		if (_currentPanel != null)
		{
			_currentPanel.Hide();
			_currentPanel = null;
		}
	}

	protected void StartPingingObject(Transform target)
	{
		if (!_pingedScales.ContainsKey(target))
		{
			// The unpulsed scale is stored once, so pinging an object twice starts only one
			// routine, and StopPingingObject restores the true original size.
			_pingedScales.Add(target, target.localScale);
			StartCoroutine(PingRoutine(target));
		}
	}

	protected void StopPingingObject(Transform target)
	{
		Vector3 scale;
		if (_pingedScales.TryGetValue(target, out scale))
		{
			_pingedScales.Remove(target);
			target.localScale = scale;
		}
	}

	/// <summary>
	/// Pulses the object's scale in real time, so it also pings while time is slowed.
	/// </summary>
	private IEnumerator PingRoutine(Transform target)
	{
		Vector3 scale = _pingedScales[target];
		// Removing the key in StopPingingObject is what ends this loop. The scale is read once, so
		// the pulse never compounds.
		while (_pingedScales.ContainsKey(target))
		{
			// PingPong over twice the real time climbs from 0 to 1 and back each second; with
			// _pingScale 0.2, the object swings between 1x and 1.2x its stored scale.
			target.localScale = scale * (1f + _pingScale * Mathf.PingPong(Time.realtimeSinceStartup * 2f, 1f));
			yield return null;
		}
	}

	protected IEnumerator WaitForPredicate(Func<bool> predicate)
	{
		while (!predicate())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Waits until the statistic has been logged in this launch.
	/// </summary>
	protected IEnumerator WaitForStatistic(Statistic statistic)
	{
		while (_gameState.GameStats.GetStatistic(statistic, Timeframe.InLaunch) == 0)
		{
			yield return null;
		}
	}

	protected IEnumerator WaitForTrackedEvent(string eventName)
	{
		bool emitted = false;
		// The flag only ever latches to true, so a matching event raised at any point between two
		// frames still ends the wait.
		Action<string> handler = name => emitted |= name == eventName;
		EventTracker.Emitted += handler;

		while (!emitted)
		{
			yield return null;
		}

		EventTracker.Emitted -= handler;
	}

	protected IEnumerator SlowTimeForSeconds(float slowDown, float seconds)
	{
		LinkedListNode<float> timeScaleNode = _timeManager.AddTimeScaleModifier(slowDown);
		yield return StartCoroutine(TimeUtils.WaitForRealSeconds(seconds));
		_timeManager.RemoveTimeScaleModifier(timeScaleNode);
	}

	protected IEnumerator SlowTimeForStatistic(float slowDown, Statistic statistic)
	{
		LinkedListNode<float> timeScaleNode = _timeManager.AddTimeScaleModifier(slowDown);
		yield return StartCoroutine(WaitForStatistic(statistic));
		_timeManager.RemoveTimeScaleModifier(timeScaleNode);
	}
}
