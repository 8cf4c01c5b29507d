using UnityEngine;

public class PauseStats : MonoBehaviour
{
    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private TextLocalizer _text;

    private void Start()
    {
        UpdateStats();
    }

    public void UpdateStats()
    {
        var carsLaunched = _gameState.GameStats.GetStatistic(Statistic.CaravanBlown, Timeframe.InTotal);
        var distance = _gameState.GameStats.GetStatistic(Statistic.CarsLaunched, Timeframe.InTotal);
        _text.Format(carsLaunched, distance);
    }
}
