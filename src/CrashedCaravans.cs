/*
 * Each frame writes the in-launch count of blown caravans into a localized text.
 */
using UnityEngine;

public class CrashedCaravans : MonoBehaviour
{
    [SerializeField] private GameState _gameState;
    [SerializeField] private TextLocalizer _text;

    // Update is called once per frame
    void Update()
    {
        _text.Format(_gameState.GameStats.GetStatistic(Statistic.CaravanBlown, Timeframe.InLaunch));
    }
}
