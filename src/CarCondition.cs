/*
 * Met once the configured car is purchased, whichever car is currently in use.
 */
using UnityEngine;

// ReSharper disable once RedundantExtendsListEntry
public class CarCondition : Condition {
    [SerializeField]
    private CarProperties _car;

    public override bool IsMet(GameState gameState) {
        return _car.IsPurchased;
    }
}
