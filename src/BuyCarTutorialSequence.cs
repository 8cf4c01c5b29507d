/*
 * Guides the player to buy one specific car in the workshop once the wallet can afford it.
 * DetectionRoutine polls HasFunds each frame, writes the car's localized name into the panel texts
 * and calls OnTriggered. RunTutorial then alternates between two steps. The browse step pings both
 * arrows until that car is selected. The buy step pings the buy button until the car is purchased
 * or the selection moves away. A car that is already purchased sets IsCompleted without
 * triggering.
 */
using System.Collections;
using UnityEngine;

public class BuyCarTutorialSequence : TutorialSequence
{
	[SerializeField]
	private CarWorkshop _carWorkshop;

	[SerializeField]
	private Wallet _wallet;

	[SerializeField]
	private CarProperties _carProperties;

	[SerializeField]
	private TextLocalizer[] _textsWithCarName;

	[SerializeField]
	private Transform _buyButton;

	[SerializeField]
	private Transform _leftArrow;

	[SerializeField]
	private Transform _rightArrow;

	[Header("Tutorial panels")]
	[SerializeField]
	private PanelTransition _activatePanel;
	[SerializeField]
	private PanelTransition _browsePanel;
	[SerializeField]
	private PanelTransition _buyPanel;
	[SerializeField]
	private PanelTransition _successPanel;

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
			// Built from the car asset's object name upper-cased, so each car has its own ID; an
			// asset named Van gives BOUGHTCAR:VAN.
			return "BOUGHTCAR:" + _carProperties.name.ToUpper();
		}
	}

	protected override IEnumerator RunTutorial()
	{
		ShowPanel(_activatePanel);
		yield return new WaitForSeconds(_shortReadPanelTime);
		HideCurrentPanel();

		yield return new WaitForSeconds(.1f);

		// The outer loop is needed because the buy wait also ends when the player browses away;
		// the browse step then runs again.
		while (!_carProperties.IsPurchased)
		{
			if (_carWorkshop.SelectedCar != _carProperties)
			{
				ShowPanel(_browsePanel);
				StartPingingObject(_leftArrow);
				StartPingingObject(_rightArrow);

				while (_carWorkshop.SelectedCar != _carProperties)
				{
					yield return null;
				}
				StopPingingObject(_leftArrow);
				StopPingingObject(_rightArrow);
			}
			
			ShowPanel(_buyPanel);
			StartPingingObject(_buyButton);

			// Exits on purchase or on a selection change, so the button pinging stops in both
			// cases.
			while (!_carProperties.IsPurchased && _carWorkshop.SelectedCar == _carProperties)
			{
				yield return null;
			}
			StopPingingObject(_buyButton);
		}

		ShowPanel(_successPanel);
		yield return new WaitForSeconds(_shortReadPanelTime);
		HideCurrentPanel();
	}

	private IEnumerator DetectionRoutine()
	{
		if (_carProperties.IsPurchased)
		{
			IsCompleted = true;
			yield break;
		}

		// Loops while the sequence is not running, so once funds suffice the name is reformatted
		// and OnTriggered is called each frame until IsRunning turns true.
		while (!IsRunning)
		{
			while (!_wallet.HasFunds(_carProperties.CoinCost, _carProperties.GemCost))
			{
				yield return null;
			}

			string carName = Localizer.Localize(_carProperties.Name);
			foreach (TextLocalizer text in _textsWithCarName)
			{
				text.Format(carName);
			}

			OnTriggered();
			yield return null;
		}
	}
}
