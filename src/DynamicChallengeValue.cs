/*
 * An integer challenge target that can grow with the challenge number; UpdateValue computes it and
 * keeps it in Value.
 */
using UnityEngine;

[System.Serializable]
public class DynamicChallengeValue
{
    [System.Serializable]
    public enum ScaleMode
    {
        None,
        Linear,
        Exponential
    }
    
    [SerializeField] private int _baseValue;
    [SerializeField] private ScaleMode _scaleMode;
    [SerializeField] private int _offset;
    [SerializeField] private float _scale = 1.0f;
    [SerializeField] private int _rounding = 5;

    private int _value;

    public DynamicChallengeValue()
    {
        _value = _baseValue;
    }

    public int Value
    {
        get { return _value; }
    }

    public int BaseValue
    {
        get { return _baseValue; }
    }

    public int UpdateValue(int challengeNumber)
    {
        switch (_scaleMode)
        {
            case ScaleMode.Linear:
            {
                // Linear example: base 10, offset -1, scale 2.5 and challenge 5 give 10 + 4 × 2.5
                // = 20 before rounding with _rounding.
                return _value = MathEx.RoundToInt(_baseValue + OffsetChallengeNumber(challengeNumber) * _scale, _rounding);
            }

            case ScaleMode.Exponential:
            {
                // Exponential example: the same numbers with scale 2 give 10 + 4² = 26 before
                // rounding.
                return _value = MathEx.RoundToInt(_baseValue + Mathf.Pow(OffsetChallengeNumber(challengeNumber), _scale), _rounding);
            }

            default:
                return _value = _baseValue;
        }
    }

    private int OffsetChallengeNumber(int challengeNumber)
    {
        // Clamped at zero, so challenge 1 with offset -3 uses 0.
        return Mathf.Max(0, challengeNumber + _offset);
    }
}
