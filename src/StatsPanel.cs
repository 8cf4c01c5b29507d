/*
 * Shows the farthest distance travelled and the most caravans blown up within the current launch,
 * using each statistic entry's Max. It fills in at Start and again whenever UpdateStats is called.
 */
using UnityEngine;

public class StatsPanel : MonoBehaviour
{
    [SerializeField] private GameState _gameState;
    [SerializeField] private TextLocalizer _maxCrashedCaravansText;
    [SerializeField] private TextLocalizer _maxDistanceText;

    void Start()
    {
        UpdateStats();
    }

    public void UpdateStats()
    {
        var distanceTravelled =
            _gameState.GameStats.GetStatisticEntry(Statistic.DistanceTravelled, Timeframe.InLaunch);

        var caravanBlown = _gameState.GameStats.GetStatisticEntry(Statistic.CaravanBlown, Timeframe.InLaunch);

        _maxDistanceText.Format(distanceTravelled.Max);
        _maxCrashedCaravansText.Format(caravanBlown.Max);
    }
}
