/*
 * Picks one humdinger per challenge by hashing the challenge number with a fixed seed, so the pick
 * depends only on that number. The condition requires that humdinger to be both purchased and
 * equipped, and before any pick it is not met. The picked humdinger's localized name is the
 * description value.
 */
using UnityEngine;

public class RandomHumdingerEquippedCondition : Condition
{
    protected const int ConditionSeed = 343939;
    [SerializeField]
    private HumdingerProperties[] _humdingers = null;

    private int _current = -1;

    public override bool IsMet(GameState gameState)
    {
        return _current >= 0 &&
            _humdingers[_current].IsPurchased &&
            gameState.CurrentHumdinger == _humdingers[_current];
    }

    public override void UpdateDynamicValues(int challengeNumber)
    {
        _current = _xxHash.Range(0, _humdingers.Length, challengeNumber);
    }

    public override object GetConditionDescriptionValue()
    {
        return _current < 0 ? string.Empty : Localizer.Localize(_humdingers[_current].Name);
    }

    private static XXHash _xxHash = new XXHash(ConditionSeed);
}
