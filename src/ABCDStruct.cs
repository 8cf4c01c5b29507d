/// <summary>
/// Groups four unsigned 32-bit values in public fields, copied by value.
/// </summary>
internal struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
