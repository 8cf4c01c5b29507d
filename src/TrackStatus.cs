/// <summary>
/// Stopped has the value zero, so it is what any unset field of this type holds.
/// </summary>
public enum TrackStatus
{
    Stopped,
    Stopping,
    Playing
}
