/*
 * Triggers on a chosen key press, polling input each frame until the sequence is running. The run
 * adds a time scale modifier, waits _delay through TimeUtils.WaitForRealSeconds and removes the
 * modifier. IsBlocking comes from the inspector, so TutorialPhase handles it as blocking or not
 * depending on that field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestTutorialSequence : TutorialSequence
{
	[SerializeField]
	private string _id;

	[SerializeField]
	private float _delay = 1f;

	[SerializeField]
	private float _timeScale = 1f;

	[SerializeField]
	private KeyCode _keyCode = KeyCode.A;

	[SerializeField]
	private bool _isBlocking = true;

	private IEnumerator _triggerDetectionRoutine;

	private void OnValidate()
	{
		// Fills an empty ID from the key, so KeyCode.A gives TEST:A; an ID already set is kept
		// even if the key changes.
		if (string.IsNullOrEmpty(_id))
		{
			_id = string.Format("TEST:{0}", _keyCode);
		}
	}

	public override void StartTriggerDetection()
	{
		_triggerDetectionRoutine = DetectionRoutine();
		StartCoroutine(_triggerDetectionRoutine);
	}

	public override void StopTriggerDetection()
	{
		if (_triggerDetectionRoutine != null)
		{
			StopCoroutine(_triggerDetectionRoutine);
		}
	}

	public override string ID
	{
		get
		{
			return _id;
		}
	}

	public override bool IsBlocking
	{
		get
		{
			return _isBlocking;
		}
	}

	protected override IEnumerator RunTutorial()
	{
		Debug.Log(string.Format("<{0}> TEST SEQUENCE", _id));

		// The returned node is held so that exactly this modifier is removed after the wait.
		LinkedListNode<float> timeNode = GameController.Instance.TimeManager.AddTimeScaleModifier(_timeScale);
		yield return StartCoroutine(TimeUtils.WaitForRealSeconds(_delay, true));
		GameController.Instance.TimeManager.RemoveTimeScaleModifier(timeNode);
	}

	private IEnumerator DetectionRoutine()
	{
		while (!IsRunning)
		{
			if (Input.GetKeyDown(_keyCode))
			{
				OnTriggered();
			}
			yield return null;
		}
	}
}
