/// <summary>
/// Four modes numbered 0 to 3. Locked, at zero, is what an unset field holds.
/// </summary>
public enum CarSpinMode
{
    Locked,
    Free,
    AlignToHeading,
    CrashLand
}
