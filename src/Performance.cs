/// <summary>
/// Four areas, from Suspension to Chassis, valued 0 to 3 in the order listed.
/// </summary>
public enum Performance
{
    Suspension,
    Tires,
    Acceleration,
    Chassis
}
