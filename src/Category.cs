/// <summary>
/// Values run 0 to 5 in the order listed. None, at zero, is what an unset field holds.
/// </summary>
public enum Category
{
    None,
    Diving,
    Bouncing,
    Thrusting,
    Gliding,
    Special,
}
