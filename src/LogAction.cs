/*
 * Logs one occurrence of a serialized statistic to the game stats asset each time it runs,
 * ignoring source and target.
 */
using UnityEngine;

public class LogAction : BaseAction
{
    #region Fields

    [SerializeField] private GameStats _gameStats;
    [SerializeField] private Statistic _statistic;

    #endregion

    #region Methods

    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        _gameStats.LogEvent(_statistic, 1);
    }

    #endregion
}
