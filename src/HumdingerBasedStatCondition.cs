/*
 * Stat condition that picks which statistic to measure from the currently equipped humdinger,
 * using the same position in the two paired arrays. If the equipped humdinger is not listed, the
 * statistic selected earlier stays in use.
 */
using System;
using UnityEngine;

public class HumdingerBasedStatCondition : DynamicStatCondition
{
    [SerializeField, Space(10f)]
    private HumdingerProperties[] _humdingers = null;

    [SerializeField]
    private Statistic[] _statistics = null;

    private void OnValidate()
    {
        if (_humdingers != null && _statistics != null && _humdingers.Length != _statistics.Length)
        {
            Debug.LogWarning("The number of humdingers and stats need to match!");
        }
    }

    public override string GetProgress(GameState gameState)
    {
        TrySelectStatistic(gameState);
        return base.GetProgress(gameState);
    }

    public override bool IsMet(GameState gameState)
    {
        TrySelectStatistic(gameState);
        return base.IsMet(gameState);
    }

    /// <summary>
    /// Runs before every check, so equipping another humdinger changes the measured statistic on
    /// the next call.
    /// </summary>
    void TrySelectStatistic(GameState gameState)
    {
        var humdingerIndex = Array.IndexOf(_humdingers, gameState.CurrentHumdinger);
        if (humdingerIndex >= 0)
        {
            Statistic = _statistics[humdingerIndex];
        }
    }
}
