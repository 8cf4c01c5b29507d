/// <summary>
/// Units for a statistic value: generic, seconds or milliseconds. Generic, at zero, is the default.
/// </summary>
public enum StatMeasuringUnits
{
    Generic,
    Seconds,
    Milliseconds
}
