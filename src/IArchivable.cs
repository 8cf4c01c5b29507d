/// <summary>
/// Implementers take part in archiving through a single Archive(Archive) call.
/// </summary>
public interface IArchivable
{
    void Archive(Archive archive);
}
