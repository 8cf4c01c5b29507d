/*
 * Met when the current car's weight class equals the configured weight.
 */
using UnityEngine;

public class CarWeightCondition : Condition {
    [SerializeField]
    private CarWeight _weight;

    public override bool IsMet(GameState gameState) {
        return gameState.CurrentCar.Weight == _weight;
    }
}
