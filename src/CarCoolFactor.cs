/// <summary>
/// Four ordered sizes, from Small (0) to ExtraLarge (3). Small is the default.
/// </summary>
public enum CarCoolFactor
{
    Small,
    Medium,
    Large,
    ExtraLarge
}
