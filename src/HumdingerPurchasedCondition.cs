/*
 * Met once the configured humdinger is purchased, whether or not it is equipped.
 */
using UnityEngine;

public class HumdingerPurchasedCondition : Condition {

    [SerializeField]
    private HumdingerProperties _humdinger;

    public override bool IsMet(GameState gameState) {
        return _humdinger.IsPurchased;
    }
}
