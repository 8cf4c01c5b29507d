using UnityEngine;

/// <summary>
/// Base of a challenge
/// Challenges control whether or not they are currently completed,
/// and the indicators to display (progress meter and coin rewards)/
/// </summary>
public class BaseChallenge : ScriptableObject {
    public virtual string Description => string.Empty;

    public virtual int CoinReward => 0;
    
    public virtual void UpdateDynamicValues(int challengeNumber) { }

    public virtual bool ShowProgress => false;
        
    public virtual bool IsCompleted(GameState gameState) {
        return false;
    }

    public virtual string GetProgress(GameState gameState) {
        return null;
    }
}
