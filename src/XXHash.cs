using System;
using System.IO.Hashing;

/// <summary>
/// Seeded 32-bit xxHash of an int, mapped into a range: the same seed and data give the same number.
/// </summary>
public class XXHash
{
    private readonly int _seed;

    public XXHash(int seed)
    {
        _seed = seed;
    }

    /// <summary>
    /// Returns a number from min up to but not including max.
    /// </summary>
    public int Range(int min, int max, int data)
    {
        return min + (int)(GetHash(data) % (uint)(max - min));
    }

    /// <summary>
    /// Returns a number from min to max, both included.
    /// </summary>
    public float Range(float min, float max, int data)
    {
        return min + (max - min) * (float)(GetHash(data) / (double)uint.MaxValue);
    }

    private uint GetHash(int data)
    {
        return XxHash32.HashToUInt32(BitConverter.GetBytes(data), _seed);
    }
}
