/// <summary>
/// Unknown is zero, so it is the value of any unset field of this type.
/// </summary>
public enum AdService
{
    Unknown,
    ChartBoost,
    FusePowered,
    Flurry
}
