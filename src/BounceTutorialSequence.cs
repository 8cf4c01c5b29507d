/*
 * Walks the player through a Bouncing humdinger during one launch. It triggers only when the
 * current humdinger's category is Bouncing. A single coroutine then shows the intro, air-bounce,
 * perfect-bounce and success panels in turn. Each panel waits on the car's position and velocity,
 * humdinger activation or the SuccessfulBounces statistic.
 */
using System.Collections;
using UnityEngine;

public class BounceTutorialSequence : HumdingerTutorialSequence
{
	[Header("Tutorial panels")]
	[SerializeField]
	private PanelTransition _panelIntro;
	[SerializeField]
	private PanelTransition _panelAirBounce;
	[SerializeField]
	private PanelTransition _panelPerfectBounce;
	[SerializeField]
	private PanelTransition _panelSuccess;

	/// <summary>
	/// The category is checked once per call with no polling, so a humdinger change after this call
	/// is not seen here.
	/// </summary>
	public override void StartTriggerDetection()
	{
		if (_gameState.CurrentHumdinger.Category == Category.Bouncing)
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
			return "BOUNCINGTOPGRADE";
		}
	}

	protected override IEnumerator RunTutorial()
	{
		yield return StartCoroutine(WaitForCarAtLaunchPad());

		ShowPanel(_panelIntro);

		yield return StartCoroutine(WaitForCarLaunched());
		HideCurrentPanel();

		// The car must be past x 20, at least 10 high and falling faster than 2 units per second;
		// a y velocity of -3 passes, -1 does not.
		yield return StartCoroutine(WaitForPredicate(() =>
			_carTransform.position.x > 20f && _carTransform.position.y >= 10f && _carPhysics.Velocity.y < -2f));
		ShowPanel(_panelAirBounce);

		yield return StartCoroutine(WaitForActivation(_slowDown));
		HideCurrentPanel();

		// The target height is fixed now while the lambda reads the live position; from y 12 the
		// panel shows once the car drops below 9.
		float nextY = _carTransform.position.y - 3f;
		yield return StartCoroutine(WaitForPredicate(() => _carTransform.position.y < nextY));
		ShowPanel(_panelPerfectBounce);

		yield return StartCoroutine(WaitForStatistic(Statistic.SuccessfulBounces));
		HideCurrentPanel();

		yield return new WaitForSeconds(.1f);
		ShowPanel(_panelSuccess);

		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		HideCurrentPanel();
	}
}
