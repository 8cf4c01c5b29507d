/// <summary>
/// None is zero, so unset fields of this type read None rather than Target or Source.
/// </summary>
public enum SpawnActionParent
{
    None,
    Target,
    Source,
}
