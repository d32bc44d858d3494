/// <summary>
/// Byte array helpers that handle null: equality checks reference first, then length and contents;
/// a content hash; and a shallow copy that passes null through.
/// </summary>
internal sealed class ByteArrayHelper
{
	private ByteArrayHelper()
	{
	}

	public static bool AreEqual(byte[] first, byte[] second)
	{
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		return HaveSameContents(first, second);
	}

	private static bool HaveSameContents(byte[] first, byte[] second)
	{
		int num = first.Length;
		if (num != second.Length)
		{
			return false;
		}
		while (num != 0)
		{
			num--;
			if (first[num] != second[num])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Null hashes to 0. Otherwise the hash starts at length+1 and, going from the last byte down,
	/// multiplies by 257 and XORs in the byte. For example, {1} gives 2*257=514, and 514^1=515.
	/// </summary>
	public static int GetHashCode(byte[] data)
	{
		if (data == null)
		{
			return 0;
		}
		int num = data.Length;
		int num2 = num + 1;
		while (--num >= 0)
		{
			num2 *= 257;
			num2 ^= data[num];
		}
		return num2;
	}

	public static byte[] Clone(byte[] data)
	{
		return (data == null) ? null : ((byte[])data.Clone());
	}
}
