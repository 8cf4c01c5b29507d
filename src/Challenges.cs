/*
 * Keeps the player's place in a sequence of challenges and advances it. The challenge number grows
 * without bound. WrapChallengeNumber maps it to a list index, playing the list once and then
 * repeating only the tail that starts at the loop index. CompleteChallenge raises
 * ChallengeComplete, pays the reward, emits tracking events, advances the number, refreshes the
 * next challenge's dynamic values and raises NewChallenge. Archive restores the number and then
 * refreshes the current challenge's values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The primary plugin responsible for Keeping track of challenges and triggering
/// completion notifications and rewards.
/// 
/// Challenges are a list of 'Challenge' instances that are completed after they have been completed.
/// </summary>
public class Challenges : ScriptableObject, IArchivable {
    [SerializeField]
    private int _loopIndex;

    [SerializeField, HideInInspector]
    private List<BaseChallenge> _challengeList = new List<BaseChallenge>();

    public BaseChallenge PreviousChallenge => GetPreviousChallenge();
    public BaseChallenge CurrentChallenge => GetCurrentChallenge();
    public int CurrentChallengeNumber => _currentChallengeNumber;

    public delegate void ChallengeHandler(BaseChallenge challenge, int challengeNumber);

    public event ChallengeHandler ChallengeComplete;
    public event ChallengeHandler NewChallenge;

    private int _loopSize;

    private int _currentChallengeNumber = 0;

    private void OnValidate() {
        _loopIndex = Mathf.Clamp(_loopIndex, 0, _challengeList.Count - 1);
    }

    private void OnEnable() {
        // Number of challenges in the repeating tail; with 10 challenges and loop index 6 it is 4.
        _loopSize = _challengeList.Count - _loopIndex;
    }

    public bool CheckCompletion(GameState gameState) {
        BaseChallenge curChallenge = GetCurrentChallenge();
        return curChallenge.IsCompleted(gameState);
    }

    public string GetProgress(GameState gameState) {
        BaseChallenge challenge = GetCurrentChallenge();
        return challenge.GetProgress(gameState);
    }

    public void CompleteChallenge(GameState gameState) {
        BaseChallenge curChallenge = GetCurrentChallenge();

        if (ChallengeComplete != null) {
            ChallengeComplete(curChallenge, _currentChallengeNumber);
        }

        gameState.Wallet.AddCoins(curChallenge.CoinReward);

        EventTracker.Emit("Game:ChallengeComplete", _currentChallengeNumber);
        EventTracker.Emit(string.Format("Challenges:ChallengeComplete{0:0000}", _currentChallengeNumber));

        // Incremented before the refresh so the next challenge computes its values from its own
        // number.
        _currentChallengeNumber++;

        UpdateCurrentDynamicChallengeValues();

        if (NewChallenge != null) {
            NewChallenge(CurrentChallenge, _currentChallengeNumber);
        }
    }

    private BaseChallenge GetCurrentChallenge() {
        int challengeNumber = WrapChallengeNumber(_currentChallengeNumber);
        return _challengeList[challengeNumber];
    }

    private BaseChallenge GetPreviousChallenge() {
        int challengeNumber = WrapChallengeNumber(_currentChallengeNumber - 1);
        return _challengeList[challengeNumber];
    }

    private void UpdateCurrentDynamicChallengeValues() {
        BaseChallenge curChallenge = GetCurrentChallenge();
        curChallenge.UpdateDynamicValues(_currentChallengeNumber);
    }

    private int WrapChallengeNumber(int challengeNumber) {
        if (challengeNumber <= _loopIndex) {
            return challengeNumber;
        }
        // Example: loop index 6, loop size 4, number 11 gives 6 + Repeat(5, 4) = 6 + 1 = 7.
        return _loopIndex + (int)Mathf.Repeat(challengeNumber - _loopIndex, _loopSize);
    }

    public void Archive(Archive archive) {
        archive.Add(ref _currentChallengeNumber);

        // The dynamic values depend on the restored number, so they are recomputed after loading.
        UpdateCurrentDynamicChallengeValues();
    }
}
