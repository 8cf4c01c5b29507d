/*
 * Shows a caravan-crush panel after the configured statistic, CaravanBlown by default, is
 * recorded. DetectionRoutine waits on that statistic and calls OnTriggered, repeating until
 * IsRunning is set. RunTutorial then waits for the car to move one unit further right before
 * showing the panel under slowed time.
 */
using System.Collections;
using UnityEngine;

public class CaravanTutorialSequence : TutorialSequence
{
	[SerializeField]
	private Transform _carTransform;

	[SerializeField]
	private Statistic _caravanStatistic = Statistic.CaravanBlown;

	[Header("Tutorial panels")]
	[SerializeField]
	private PanelTransition _caravanCrushPanel;

	private IEnumerator _triggerDetectionRoutine;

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
			// Taken from the enum name, so CaravanBlown gives CARAVANBLOWN, and changing the
			// statistic changes the ID.
			return _caravanStatistic.ToString().ToUpper();
		}
	}

	protected override IEnumerator RunTutorial()
	{
		// The target is fixed once here: from x 40 the panel appears after the car passes x 41.
		float nextX = _carTransform.position.x + 1f;
		yield return StartCoroutine(WaitForPredicate(() => _carTransform.position.x > nextX));
		ShowPanel(_caravanCrushPanel);

		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		HideCurrentPanel();
	}

	private IEnumerator DetectionRoutine()
	{
		while (!IsRunning)
		{
			yield return StartCoroutine(WaitForStatistic(_caravanStatistic));
			OnTriggered();
			yield return null;
		}
	}
}
