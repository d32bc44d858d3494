/// <summary>
/// Static helpers for byte arrays: value equality, a content hash and a copy that passes null
/// through.
/// </summary>
internal sealed class Arrays
{
	private Arrays()
	{
	}
	public static bool AreEqual(byte[] a, byte[] b)
	{
		// The same reference counts as equal, and that includes both arguments being null.
		if (a == b)
			return true;
		if (a == null || b == null)
			return false;

		return HaveSameContents(a, b);
	}

	private static bool HaveSameContents(byte[] a, byte[] b)
	{
		var i = a.Length;
		if (i != b.Length)
			return false;
		// Compares from the last index down and stops at the first mismatch.
		while (i != 0)
		{
			--i;
			if (a[i] != b[i])
				return false;
		}
		return true;
	}
	public static int ComputeHashCode(byte[] data)
	{
		if (data == null)
			return 0;
		var i = data.Length;
		// The seed is length plus one, so an empty array hashes to 1 and stays distinct from null,
		// which returns 0.
		var hash = i + 1;

		while ((i -= 1) >= 0)
		{
			hash *= 257;
			hash ^= data[i];
		}

		return hash;
	}
	public static byte[] Clone(byte[] data)
	{
		return data == null ? null : (byte[])data.Clone();
	}
}
