/*
 * Keeps a seed array and an index starting at 0; creation and byte filling are forwarded to
 * CallDispatcher.Invoke.
 */
using System.Security.Cryptography;


internal sealed class SeededRandom : Callback
{
	private byte[] data;
	private int index;

	/// <summary>
	/// Private, so other classes obtain instances through Create; the caller's array is stored
	/// itself, not copied.
	/// </summary>
	private SeededRandom(byte[] seed)
	{
		this.data = seed;
	}

	public static SeededRandom Create(params byte[][] entropies)
	{
		return (SeededRandom)CallDispatcher.Invoke("\uE1BD", new object[] { entropies });
	}

	public override void NextBytes(byte[] buf)
	{
		CallDispatcher.Invoke("\uE1BE", new object[] { this, buf });
	}

	public override void NextBytes(byte[] buf, int off, int len)
	{
		CallDispatcher.Invoke("\uE1BF", new object[] { this, buf, off, len });
	}
}
