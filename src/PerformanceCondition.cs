/*
 * Met when the current car's value for the chosen performance reaches the target. Until then
 * progress reads current/target, for example 3/5; afterwards it is empty.
 */
using UnityEngine;

public class PerformanceCondition : Condition {
    [SerializeField]
    private Performance _performance;

    [SerializeField]
    private int _value;

    public override bool IsMet(GameState gameState) {
        return gameState.CurrentCar.Get(_performance).Current >= _value;
    }

    public override string GetProgress(GameState gameState) {
        if (gameState.CurrentCar.Get(_performance).Current >= _value) {
            return string.Empty;
        }
        
        int current = gameState.CurrentCar.Get(_performance).Current;
        return string.Format("{0}/{1}", current, _value);
    }
}
