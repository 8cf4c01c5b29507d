/*
 * Chooses the measured statistic for each challenge by hashing the challenge number, then lets the
 * base class recompute the target for that number.
 */
using UnityEngine;

public class RandomStatCondition : DynamicStatCondition
{
    protected const int ConditionSeed = 343939;
    [SerializeField, Space(10f)]
    Statistic[] _potentialStatistics = null;

    private static XXHash _xxHash = new XXHash(ConditionSeed);

    public override void UpdateDynamicValues(int challengeNumber)
    {
        Statistic = _potentialStatistics[_xxHash.Range(0, _potentialStatistics.Length, challengeNumber)];
        base.UpdateDynamicValues(challengeNumber);
    }
}
