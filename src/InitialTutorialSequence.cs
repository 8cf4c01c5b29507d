/*
 * Plays the first-run tutorial, triggering as soon as detection starts. After emitting a start
 * event, one coroutine steps through launch, humdinger activation, caravan crush, crash and
 * landing. Each step waits for a tracked event, a car position, a statistic or
 * CarPhysics.IsSleeping before showing its panel. Most panels stay for _readPanelTime under slowed
 * time.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class InitialTutorialSequence : TutorialSequence
{
	[SerializeField]
	private Transform _carTransform;

	[SerializeField]
	private CarPhysics _carPhysics;

	[SerializeField]
	private Transform _humdingerUI;

	[Header("Tutorial panels")]
	[SerializeField]
	private PanelTransition _launchPanel;
	[SerializeField]
	private PanelTransition _humdingerActivatePanel;
	[SerializeField]
	private PanelTransition _humdingerActivatedPanel;
	[SerializeField]
	private PanelTransition _caravanCrushPanel;
	[SerializeField]
	private PanelTransition _crashedPanel;
	[SerializeField]
	private PanelTransition _landedPanel;

	public override void StartTriggerDetection()
	{
		OnTriggered();
	}

	public override void StopTriggerDetection()
	{
		
	}

	public override string ID
	{
		get
		{
			return "INITIAL";
		}
	}

	protected override IEnumerator RunTutorial()
	{
		EventTracker.Emit("Game:TutorialStarted");
		Debug.Log("InitialTutorialSequence start");

		// One WaitForSeconds instance is created here and reused for both 0.15 second pauses.
		var smallDelay = new WaitForSeconds(0.15f);

		// Wait until the player has initiated the launch process
		ShowPanel(_launchPanel);
		yield return StartCoroutine( WaitForTrackedEvent("Game:LaunchedCar") );
		HideCurrentPanel();

		// Wait until the car has passed the launch pad
		yield return StartCoroutine(WaitForPredicate(() => _carTransform.position.x > 20f));

		// Wait until the player has activate the Humdinger
		ShowPanel(_humdingerActivatePanel);
		// Slowed time here is tied to the HumdingerActivations statistic rather than to a
		// duration, unlike the later panels.
		yield return StartCoroutine(SlowTimeForStatistic(_slowDown, Statistic.HumdingerActivations));

		yield return smallDelay;

		ShowPanel(_humdingerActivatedPanel);
		// The humdinger UI is pinged only while this panel is read and stops before the panel
		// hides.
		StartPingingObject(_humdingerUI);
		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		StopPingingObject(_humdingerUI);
		HideCurrentPanel();

		// Wait until player has crushed a caravan
		yield return StartCoroutine(WaitForStatistic(Statistic.CaravanBlown));

		// The target is fixed once: from x 40 the crush panel shows once the car passes x 41.
		float nextX = _carTransform.position.x + 1f;
		yield return StartCoroutine(WaitForPredicate(() => _carTransform.position.x > nextX));
		ShowPanel(_caravanCrushPanel);

		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		HideCurrentPanel();


		// Wait until the car has crashed
		yield return StartCoroutine(WaitForStatistic(Statistic.CarCrashes));

		yield return smallDelay;

		ShowPanel(_crashedPanel);
		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		HideCurrentPanel();

		// Wait until the car has landed
		yield return StartCoroutine(WaitForPredicate(() => _carPhysics.IsSleeping));

		// Shown once CarPhysics reports IsSleeping, which is only checked after the crash panel
		// has closed.
		ShowPanel(_landedPanel);
		yield return StartCoroutine(SlowTimeForSeconds(_slowDown, _readPanelTime));
		HideCurrentPanel();

		Debug.Log("InitialTutorialSequence done");
	}	
}
