/// <summary>
/// Six kinds valued 0 to 5 in the order listed. Normal is the default.
/// </summary>
public enum CaravanType
{
    Normal,
    Fancy,
    Golden,
    Tnt,
    Nitro,
    Megaton,
}
