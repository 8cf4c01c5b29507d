/// <summary>
/// Scopes named in total, in a challenge or in a launch. InTotal, at zero, is the default.
/// </summary>
public enum Timeframe
{
    InTotal,
    InChallenge,
    InLaunch,
}
