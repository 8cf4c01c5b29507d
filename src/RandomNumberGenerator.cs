/// <summary>
/// Turns a 32-bit source into numbers: Value and the float Range divide Next by uint.MaxValue, and
/// the int Range takes Next modulo the span so it lands in [min, max). XorShift supplies Next
/// through three shift-and-xor steps on its state.
/// </summary>
public abstract class RandomNumberGenerator {
	public abstract uint Next();
	public float Value()
	{
		return (float)Next() / uint.MaxValue;
	}
	public int Range(int min, int max)
	{
		return min + (int)(Next() % (max - min));
	}
	public float Range(float min, float max)
	{
		return min + Next() * (max - min) / uint.MaxValue;
	}
}

public class XorShift: RandomNumberGenerator {
	private uint state;
	public XorShift(int seed) {
		state = (uint)seed;
	}
	public override uint Next() {
		state ^= state << 13;
		state ^= state >> 17;
		state ^= state << 5;
		return state;
	}
}
