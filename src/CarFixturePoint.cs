/// <summary>
/// Attachment names with values from 0 to 7 in the order listed. FixtureFloor is the default.
/// </summary>
public enum CarFixturePoint
{
    FixtureFloor,
    FixtureRoof,
    FixtureNose,
    FixtureTail,
    FixtureRight,
    FixtureAnchor,
    FixtureWreckingBall,
    FixturePiano,
}
