/*
 * Met while the configured humdinger is equipped; its localized name serves as the challenge's
 * description value.
 */
using UnityEngine;

public class HumdingerEquippedCondition : Condition {

    [SerializeField]
    private HumdingerProperties _humdinger;

    public override bool IsMet(GameState gameState) {
        return gameState.CurrentHumdinger == _humdinger;
    }

    public override object GetConditionDescriptionValue() {
        return Localizer.Localize(_humdinger.Name);
    }
}
