/// <summary>
/// Values run from Light (0) to Heavy (2), so enum comparisons follow this order.
/// </summary>
public enum CarWeight
{
    Light,
    Medium,
    Heavy
}
