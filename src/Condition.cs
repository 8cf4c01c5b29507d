/*
 * Base condition: never met, no progress text, no description value and nothing to refresh per
 * challenge; subclasses override only what they need.
 */
using UnityEngine;

public class Condition : ScriptableObject {
    public virtual bool IsMet(GameState gameState) {
        return false;
    }

    public virtual string GetProgress(GameState gameState) {
        return string.Empty;
    }

    public virtual object GetConditionDescriptionValue() {
        return null;
    }

    public virtual void UpdateDynamicValues(int challengeNumber) { }
}
