/*
 * Pane for spending the selected car's performance points on one stat. The Open* methods pick the
 * stat before calling Open, which reads it to show that stat's pane with its meter and next-point
 * price. BuyPoint withdraws the coins, adds a point to the car and calls Change(0) to move it into
 * the stat; when coins fall short it shows the store alert instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[Serializable]
public class PerformanceInfo
{
	public string Title;

	public string Description;

	public PanelTransition PanelTransition;

	public UpgradeMeter Meter;

	public PerformancePane PerformancePane;
}

public class PointsPane : MonoBehaviour
{
	[SerializeField]
	GameState _gameState;

	[SerializeField]
	CarWorkshop _carWorkshop;

	[SerializeField]
	GameObject _pane;

	[SerializeField]
	StoreAlertPanel _storeAlertPanel;

	[SerializeField]
  PanelTransition _backgroundBlocker;

	[SerializeField]
	PerformancePointCosts _pointsCosts;

	[SerializeField]
	PerformanceInfo[] _infos;

	[SerializeField]
	UnityEvent _onApply;

	Performance _currentPerformance;

	/// <summary>
	/// Points counted on top of the stored stat for display and pricing; cleared on open and after
	/// every change.
	/// </summary>
	int _additionalPoints;

	public void Open(bool opened)
	{
        if (!opened) 
        {
		    _carWorkshop.ResetPerformancePanes();
        }

        _pane.SetActive(opened);
        _additionalPoints = 0;

        foreach (var info in _infos)
        {
            info.PanelTransition.Hide();
        }

        var car = _carWorkshop.SelectedCar;
        DisplayPerformance(car);

        if (opened)
        {
            _backgroundBlocker.Show();
        }
        else
        {
            _backgroundBlocker.Hide();
        }
	}

	public void OpenAcceleration()
	{
		_currentPerformance = Performance.Acceleration;
		Open(true);
	}

	public void OpenChassis()
	{
		_currentPerformance = Performance.Chassis;
		Open(true);
	}

	public void OpenSuspension()
	{
		_currentPerformance = Performance.Suspension;
		Open(true);
	}

	public void OpenTires()
	{
		_currentPerformance = Performance.Tires;
		Open(true);
	}

	public void Change(int deltaPoints)
	{
		var car = _carWorkshop.SelectedCar;
		_additionalPoints += deltaPoints;
		var currentPerformance = car.Get(_currentPerformance);
		// The pending points leave the car's free pool and are added to the stat; after BuyPoint,
		// deltaPoints 0 with one pending point moves the bought point straight into the stat.
		car.PerformancePoints = car.PerformancePoints - _additionalPoints;
		currentPerformance.Current = currentPerformance.Current + _additionalPoints;
		EventTracker.Emit(string.Format("Workshop:Upgraded{0}", _currentPerformance));
		_additionalPoints = 0;
    UpdateState();
    _onApply.Invoke();
	}

	public void BuyPoint()
	{
        var car = _carWorkshop.SelectedCar;
        var pointCost = PointsCost(car, _additionalPoints);
        if (_gameState.Wallet.Coins >= pointCost)
		{
          _additionalPoints = 1;
          _gameState.Wallet.WithdrawCoins(pointCost);
          car.PerformancePoints += _additionalPoints;
		  Change(0);
		}
        else
        {
            _storeAlertPanel.Show();
        }
	}

	public void UpdateState()
	{
		var car = _carWorkshop.SelectedCar;
		DisplayPerformance(car);
	}

	void DisplayPerformance(CarProperties car)
	{
		var performance = car.Get(_currentPerformance);
		var performanceInfo = _infos[(int)_currentPerformance];
    performanceInfo.PerformancePane.Meter.Current = performance.Current + _additionalPoints;
		var currentPerformance = performance.Current + _additionalPoints;

		// Below the stat's maximum a price is shown; at or above it the pane shows the maxed-out
		// state.
		if (currentPerformance < performance.Maximum)
		{
			var cost = PointsCost(car, _additionalPoints);
			performanceInfo.PerformancePane.SetPrice(cost);
		}
		else
		{
			performanceInfo.PerformancePane.SetMaxedOut();
		}
	}

	/// <summary>
	/// Sums costs upward from the car's overall CurrentPerformance, always including the first:
	/// points 3 gives cost(c)+cost(c+1)+cost(c+2), while 0 or 1 gives cost(c) alone.
	/// </summary>
	int PointsCost(CarProperties car, int points)
	{
		var current = car.CurrentPerformance;
		var totalCost = _pointsCosts.GetPointCost(current);

		for (var i = 1; i < points; ++i)
		{
			totalCost += _pointsCosts.GetPointCost(current + i);
		}

		return totalCost;
	}
}
