/*
 * Compares a game statistic over a timeframe with a target value. The target starts as the
 * serialized value on enable, and subclasses may overwrite it for each challenge. Progress text
 * and the description value show the target, converted from milliseconds to whole seconds when the
 * units call for it.
 */
using System;
using UnityEngine;

public class StatCondition : Condition {

    [SerializeField, Space(10f)]
    private int _value;

    [SerializeField] 
    private StatMeasuringUnits _statMeasuringUnits = StatMeasuringUnits.Generic;
    
    protected Statistic Statistic { get { return _statistic; } set { _statistic = value; } }

    [SerializeField]
    private Statistic _statistic;

    [SerializeField]
    private Timeframe _timeframe;

    [SerializeField]
    private Comperator _comperator;

    protected int _targetValue;

    private void OnEnable() {
        _targetValue = _value;
    }

    public override bool IsMet(GameState gameState) {
        GameStats gameStats = gameState.GameStats;
        switch (_comperator) {
            // GreaterThan also accepts equality; LessThan and any other comparator value fall
            // through to at-or-below.
            case Comperator.GreaterThan:
                return gameStats.GetStatistic(_statistic, _timeframe) >= _targetValue;
            case Comperator.ExactlyIs:
                return gameStats.GetStatistic(_statistic, _timeframe) == _targetValue;
            case Comperator.LessThan:
            default:
                return gameStats.GetStatistic(_statistic, _timeframe) <= _targetValue;
        }
    }

    public override string GetProgress(GameState gameState) {
        GameStats gameStats = gameState.GameStats;
        var current = gameStats.GetStatistic(_statistic, _timeframe);
        if (_comperator == Comperator.GreaterThan) {
            // Capped so progress never shows more than the target: 12/10 becomes 10/10.
            current = Math.Min(current, _targetValue);
        }

        int shownCurrent = current;
        int shownTarget = _targetValue;

        // Example: 65500 ms shows as 65.
        if (_statMeasuringUnits == StatMeasuringUnits.Milliseconds) {
            // convert ms to whole seconds
            shownCurrent = Mathf.FloorToInt(shownCurrent / 1000.0f);
            shownTarget = Mathf.FloorToInt(shownTarget / 1000.0f);
        }
        
        return string.Format("{0}/{1}", shownCurrent, shownTarget); 
    }

    public override object GetConditionDescriptionValue() {
        if (_statMeasuringUnits == StatMeasuringUnits.Milliseconds) {
            return Mathf.FloorToInt(_targetValue / 1000.0f);
        }
        return _targetValue;
    }
}
