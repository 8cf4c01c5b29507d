/*
 * Met when the current car's cool factor equals the one set on this asset.
 */
using UnityEngine;

public class CarCoolFactorCondition : Condition {
    [SerializeField]
    private CarCoolFactor _coolFactor;

    public override bool IsMet(GameState gameState) {
        return gameState.CurrentCar.CoolFactor == _coolFactor;
    }
}
