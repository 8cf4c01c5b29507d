/*
 * One class serializes in both directions. Every Add overload reads into its ref argument when
 * built from a reader, and writes from it when built from a writer. This lets an IArchivable's
 * single Archive method describe both load and save. Both constructors pass the version through
 * Add, making it the first Int32 in the stream. Values must be added in the same order and with
 * the same types on both sides.
 */
using System.IO;

public class Archive
{
    private readonly bool _isReading;
    private readonly BinaryReader _reader;
    private readonly BinaryWriter _writer;
    private readonly int _version;

    public Archive(BinaryReader reader)
    {
        _isReading = true;
        _reader = reader;

        // Reads back the version that the writer constructor stored first.
        Add(ref _version);
    }

    public Archive(BinaryWriter writer, int version)
    {
        _isReading = false;
        _writer = writer;
        _version = version;

        // Writes the version first so the reading constructor finds it at the start.
        Add(ref _version);
    }

    public int Version
    {
        get { return _version; }
    }

    public bool IsReading
    {
        get { return _isReading; }
    }

    public void Add(IArchivable archivable)
    {
        archivable.Archive(this);
    }

    public void Add(ref int value)
    {
        if (_isReading)
        {
            value = _reader.ReadInt32();
        }
        else
        {
            _writer.Write(value);
        }
    }

    public void Add(ref float value)
    {
        if (_isReading)
        {
            value = _reader.ReadSingle();
        }
        else
        {
            _writer.Write(value);
        }
    }

    public void Add(ref bool value)
    {
        if (_isReading)
        {
            value = _reader.ReadBoolean();
        }
        else
        {
            _writer.Write(value);
        }
    }

    public void Add<T>(ref T[] list) where T : IArchivable
    {
        // A null array is written as count 0. When reading, count comes from the stream and each
        // element is filled in place, so the array must already hold at least that many elements.
        var count = list == null ? 0 : list.Length;
        Add(ref count);

        for (var i = 0; i < count; ++i)
        {
            Add(list[i]);
        }

    }
}
