/// <summary>
/// Subclass of Flags whose only constructor is private and stores the given byte array; Create and
/// both NextBytes overrides pack their arguments, with this first for the instance overrides, into
/// an object array and pass it to Dispatcher2.Invoke under a fixed key.
/// </summary>
internal sealed class ByteSeedRandom : Flags
{
	private byte[] _seed;
	private int _position;

	private ByteSeedRandom(byte[] seed)
	{
		_seed = seed;
	}

	public static ByteSeedRandom Create(params byte[][] sources)
	{
		return (ByteSeedRandom)Dispatcher2.Invoke("\uE1CD", new object[] { sources });
	}

	public override void NextBytes(byte[] buf)
	{
		Dispatcher2.Invoke("\uE1CE", new object[] { this, buf });
	}

	public override void NextBytes(byte[] buf, int off, int len)
	{
		Dispatcher2.Invoke("\uE1CF", new object[] { this, buf, off, len });
	}
}
