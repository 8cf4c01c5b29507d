/*
 * Runs the thrust tutorial for a Thrusting humdinger. The intro shows at the launch pad, and once
 * the car is past x 20 the activate panel appears. It stays until activation and until in-launch
 * ThrustTime has grown by more than _minThrustTime. A success panel then follows under slowed
 * time, and landing or reset restarts the sequence through the base class.
 */
using System.Collections;
using UnityEngine;

public class ThrustTutorialSequence : HumdingerTutorialSequence
{
	[Header("Tutorial panels")]
	[SerializeField]
	private PanelTransition _panelIntro;
	[SerializeField]
	private PanelTransition _panelActivate;
	[SerializeField]
	private PanelTransition _panelSuccess;

	/// <summary>
	/// Added to the raw ThrustTime value; with the default 300 and a baseline of 900 the panel
	/// waits for more than 1200.
	/// </summary>
	[SerializeField]
	private int _minThrustTime = 300;

	public override void StartTriggerDetection()
	{
		if (_gameState.CurrentHumdinger.Category == Category.Thrusting)
		{
			OnTriggered();
		}
	}

	public override void StopTriggerDetection()
	{

	}

	public override string ID
	{
		get
		{
			return "THRUSTTOPGRADE";
		}
	}

	protected override IEnumerator RunTutorial()
	{
		yield return StartCoroutine(WaitForCarAtLaunchPad());
		ShowPanel(_panelIntro);

		yield return StartCoroutine(WaitForCarLaunched());
		HideCurrentPanel();

		yield return StartCoroutine(WaitForPredicate(() => _carTransform.position.x > 20f));

		ShowPanel(_panelActivate);
		yield return StartCoroutine(WaitForActivation(_slowDown));

		// The baseline is read after activation, so thrust before the humdinger is activated does
		// not count.
		int triggerThrustTime = _gameState.GameStats.GetStatistic(Statistic.ThrustTime, Timeframe.InLaunch) + _minThrustTime;
		yield return StartCoroutine(WaitForPredicate(() =>
			_gameState.GameStats.GetStatistic(Statistic.ThrustTime, Timeframe.InLaunch) > triggerThrustTime));

		HideCurrentPanel();

		yield return new WaitForSeconds(.1f);
		ShowPanel(_panelSuccess);

		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		HideCurrentPanel();
	}
}
