/// <summary>
/// Exposes a single read-only property name for any implementer.
/// </summary>
public interface IGenericProperty
{
     string propertyName { get; }
}
