/// <summary>
/// Choices for greater than, exactly equal or less than. GreaterThan, at zero, is the default.
/// </summary>
public enum Comperator
{
    GreaterThan,
    ExactlyIs,
    LessThan,
}
