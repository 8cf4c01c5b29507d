/*
 * A challenge asset that counts as complete when every listed condition is met. The owning list
 * calls UpdateDynamicValues with the challenge number. That recomputes the coin reward, lets each
 * condition refresh its own values, then gathers the non-null condition description values.
 * Description passes those values to the localizer as format arguments. Progress text comes from
 * one chosen condition and is shown only once all conditions before it are met.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// A typical challenge. Sports a description and a reward amount and contains a list of
/// conditions which need to be matched for this challenge to be deemed 'complete'. 
/// </summary>
// ReSharper disable once RedundantExtendsListEntry
public class Challenge : BaseChallenge {
    [SerializeField]
    private GameState _gameState = null;

    [SerializeField]
    private string _description = null;

    [SerializeField, Tooltip("If the condition is > 0, the progress indicator will only display if the previous conditions are met")]
    private int _progressConditionIndex = 999;

    [SerializeField]
    private bool _showProgress = true;

    [SerializeField, FormerlySerializedAs("_rewardCoins")]
    private DynamicChallengeValue _reward;

    [SerializeField, HideInInspector]
    private Condition[] _conditions;

    private object[] _conditionDescriptionValues = new object[0];
    private int _cachedCoinReward;

    private void OnValidate() {
        _progressConditionIndex = Mathf.Clamp(_progressConditionIndex, 0, _conditions.Length - 1);
    }

    private void OnEnable() {
        // Until UpdateDynamicValues runs, the reward is the unscaled base value.
        _cachedCoinReward = _reward.BaseValue;
    }

    public override string Description => Localizer.Localize(_description, _conditionDescriptionValues);

    public override int CoinReward => _cachedCoinReward;

    /// <summary>
    /// Conditions are refreshed before UpdateConditionValues because it reads the description
    /// values they have just recomputed.
    /// </summary>
    public override void UpdateDynamicValues(int challengeNumber) {
        UpdateDynamicCoinReward(challengeNumber);

        for (int conditionIndex = 0; conditionIndex < _conditions.Length; conditionIndex++) {
            _conditions[conditionIndex].UpdateDynamicValues(challengeNumber);
        }
        UpdateConditionValues();
    }

    public override bool ShowProgress => _showProgress;

    /// <summary>
    /// An empty condition array yields true.
    /// </summary>
    public override bool IsCompleted(GameState gameState) {
        foreach (Condition condition in _conditions) {
            if (!condition.IsMet(gameState)) {
                return false;
            }
        }
        return true;
    }

    public override string GetProgress(GameState gameState) {
        if (!_showProgress) {
            return string.Empty;
        }

        // With index 2, conditions 0 and 1 must both be met; otherwise the progress text is empty
        // and condition 2 is not asked.
        if (_progressConditionIndex > 0) {
            for (int conditionIndex = 0; conditionIndex < _progressConditionIndex; conditionIndex++) {
                if (!_conditions[conditionIndex].IsMet(gameState)) {
                    return string.Empty;
                }
            }
        }
        return _conditions[_progressConditionIndex].GetProgress(gameState);
    }

    private void UpdateDynamicCoinReward(int challengeNumber) {
        _cachedCoinReward = _reward.UpdateValue(challengeNumber);
    }

    private void UpdateConditionValues() {
        if (_conditions.Length > 0) {
            // Conditions returning null are dropped, so the array holds values only for conditions
            // that supply one, in list order, matching the description's placeholders.
            _conditionDescriptionValues = _conditions
                .Select(c => new { Condition = c, ConditionDescriptionValue = c.GetConditionDescriptionValue() })
                .Where(t => t.ConditionDescriptionValue != null).Select(t => t.ConditionDescriptionValue).ToArray();
        }
        else {
            _conditionDescriptionValues = new object[0];
        }
    }
}
