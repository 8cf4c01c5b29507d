/*
 * Base for humdinger upgrade tutorials: it holds the car and humdinger references and wait helpers
 * that subclasses chain in RunTutorial. Landing or a car reset calls RestartTutorial, so the
 * sequence begins again on each launch. Listeners are added in Start and removed in OnDestroy,
 * each after the base call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class HumdingerTutorialSequence : TutorialSequence
{
	[SerializeField]
	protected HumdingerController _humdingerController;

	[SerializeField]
	protected Transform _carTransform;

	[SerializeField]
	protected CarPhysics _carPhysics;

	[SerializeField]
	protected CarController _carController;

	protected override void Start()
	{
		base.Start();
		_carPhysics.OnLanded.AddListener(HandleOnLanded);
		_carController.OnReset.AddListener(HandleOnReset);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		_carPhysics.OnLanded.RemoveListener(HandleOnLanded);
		_carController.OnReset.RemoveListener(HandleOnReset);
	}

	private void HandleOnLanded(float distance) {
		RestartTutorial();
	}

	private void HandleOnReset() {
		RestartTutorial();
	}

	/// <summary>
	/// Calls Recharge(1f) on the humdinger energy first, and adds a time scale modifier only for
	/// values below 1. The node is kept so exactly that modifier is removed after activation.
	/// </summary>
	protected IEnumerator WaitForActivation(float slowDown = 1f)
	{
		_humdingerController.HumdingerEnergy.Recharge(1f);
		LinkedListNode<float> timeScaleNode = slowDown < 1f ? _timeManager.AddTimeScaleModifier(slowDown) : null;
		
		while (!_humdingerController.IsActivated)
		{
			yield return null;
		}

		if (timeScaleNode != null)
		{
			_timeManager.RemoveTimeScaleModifier(timeScaleNode);
		}
	}

	/// <summary>
	/// The launch pad is taken as x below 0: this waits until the car is there, and
	/// WaitForCarLaunched waits until x is back at 0 or more.
	/// </summary>
	protected IEnumerator WaitForCarAtLaunchPad()
	{
		while (_carTransform.position.x >= 0f)
		{
			yield return null;
		}
	}

	protected IEnumerator WaitForCarLaunched()
	{
		while (_carTransform.position.x < 0f)
		{
			yield return null;
		}
	}
}
