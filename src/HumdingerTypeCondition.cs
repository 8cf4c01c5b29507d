/*
 * Met when the equipped humdinger's category matches the configured one.
 */
using UnityEngine;

public class HumdingerTypeCondition : Condition {

    [SerializeField]
    private Category _category;

    public override bool IsMet(GameState gameState) {
        return gameState.CurrentHumdinger.Category == _category;
    }
}
