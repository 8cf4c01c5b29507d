/*
 * Stat condition whose target is recomputed for each challenge number from a DynamicChallengeValue
 * instead of staying at the fixed serialized value.
 */
using UnityEngine;

// ReSharper disable once Unity.RedundantSerializeFieldAttribute
// ReSharper disable once RedundantExtendsListEntry
public class DynamicStatCondition : StatCondition {
    [SerializeField, Space(10f)]
    private DynamicChallengeValue _statValue;

    public override void UpdateDynamicValues(int challengeNumber) {
        base.UpdateDynamicValues(challengeNumber);
        _statValue.UpdateValue(challengeNumber);
        _targetValue = _statValue.UpdateValue(challengeNumber);
    }
}
