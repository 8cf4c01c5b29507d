/*
 * Fills a localized pause-screen text with the all-time counts of caravans blown and cars
 * launched, passed as format arguments in that order. It runs at Start and can be called again to
 * refresh.
 */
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
        var caravansBlown = _gameState.GameStats.GetStatistic(Statistic.CaravanBlown, Timeframe.InTotal);
        var carsLaunched = _gameState.GameStats.GetStatistic(Statistic.CarsLaunched, Timeframe.InTotal);
        _text.Format(caravansBlown, carsLaunched);
    }
}
