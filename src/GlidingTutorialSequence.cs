/*
 * Runs the glide tutorial for a Gliding humdinger. The intro shows at the launch pad. Once the car
 * is above 8, falling and a further 2 units lower, the activate panel appears. It stays until the
 * humdinger is activated and the in-launch GlideTime statistic has grown by more than
 * _minGlideTime. A success panel then follows under slowed time.
 */
using System.Collections;
using UnityEngine;

public class GlidingTutorialSequence : HumdingerTutorialSequence
{
	[Header("Tutorial panels")]
	[SerializeField]
	private PanelTransition _panelIntro;
	[SerializeField]
	private PanelTransition _panelActivate;
	[SerializeField]
	private PanelTransition _panelSuccess;

	/// <summary>
	/// Added to the raw GlideTime value, so it is in that statistic's units.
	/// </summary>
	[SerializeField]
	private int _minGlideTime = 500;

	public override void StartTriggerDetection()
	{
		if (_gameState.CurrentHumdinger.Category == Category.Gliding)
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
			return "GLIDINGTOPGRADE";
		}
	}

	protected override IEnumerator RunTutorial()
	{
		yield return StartCoroutine(WaitForCarAtLaunchPad());
		ShowPanel(_panelIntro);

		yield return StartCoroutine(WaitForCarLaunched());
		HideCurrentPanel();

		yield return StartCoroutine(WaitForPredicate(() =>
			_carTransform.position.y > 8f && _carPhysics.Velocity.y < 0f));

		// The drop target is fixed now: from y 10 the activate panel waits until y goes below 8.
		float yPos = _carTransform.position.y - 2f;
		yield return StartCoroutine(WaitForPredicate(() => _carTransform.position.y < yPos));

		ShowPanel(_panelActivate);
		
		yield return StartCoroutine(WaitForActivation(_slowDown));

		// The baseline is read after activation, so only gliding from here counts; a baseline of
		// 1200 needs the statistic to exceed 1700.
		int triggerGlideTime = _gameState.GameStats.GetStatistic(Statistic.GlideTime, Timeframe.InLaunch) + _minGlideTime;
		yield return StartCoroutine(WaitForPredicate(() =>
			_gameState.GameStats.GetStatistic(Statistic.GlideTime, Timeframe.InLaunch) > triggerGlideTime));

		HideCurrentPanel();

		yield return new WaitForSeconds(.1f);
		ShowPanel(_panelSuccess);

		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		HideCurrentPanel();
	}
}
