/*
 * Delegates to one of several inner challenges, chosen by challenge number, for its description,
 * reward, progress display and completion test. The hash uses a fixed seed and is keyed on the
 * number, so a given number selects the same entry. Until UpdateDynamicValues runs, the first
 * entry is used.
 */
using System;
using UnityEngine;

public class RandomChallenge : BaseChallenge
{
    public const int ChallengesSeed = 127031;
    [SerializeField] private Challenge[] _challenges;

    private Challenge _selectedChallenge;
    private int _selectedChallengeIndex;

    private static XXHash _xxHash = new XXHash(ChallengesSeed);
    
    private void OnEnable()
    {
        if (_challenges != null)
        {
            _selectedChallenge = _challenges[0];
        }
    }

    public override string Description => _selectedChallenge.Description;
    public override int CoinReward => _selectedChallenge.CoinReward;

    public override void UpdateDynamicValues(int challengeNumber)
    {
        _selectedChallengeIndex = _xxHash.Range(0, _challenges.Length, challengeNumber);
        _selectedChallenge = _challenges[_selectedChallengeIndex];
        // The chosen entry then scales its own values for this challenge number.
        _selectedChallenge.UpdateDynamicValues(challengeNumber);
    }

    public override bool ShowProgress => _selectedChallenge.ShowProgress;

    public override bool IsCompleted(GameState gameState)
    {
        return _selectedChallenge.IsCompleted(gameState);
    }

    public override string GetProgress(GameState gameState)
    {
        return _selectedChallenge.GetProgress(gameState);
    }
}
