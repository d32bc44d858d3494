/// <summary>
/// Computes a seeded 128-bit Murmur-style hash of a byte range, held as two 64-bit halves h1 and
/// h2. ComputeHash checks that offset and count lie inside data, and HashCore resets both halves to
/// the seed, so each call ignores earlier ones. Each 16-byte block is mixed as two ulongs read in
/// machine byte order, and the remaining 0 to 15 bytes fall through the switch. The end xors in
/// count, cross-adds the halves and applies FinalMix. For 20 bytes there is one block and a 4-byte
/// tail handled by cases 4 to 1. Hash and ToGuid expose h1's bytes, then h2's.
/// </summary>
internal sealed class MurmurHash128
{
	private static ulong C1 = 9782798678568883157uL;

	private static ulong C2 = 5545529020109919103uL;

	private uint seed;

	private ulong h1;

	private ulong h2;

	public byte[] Hash
	{
		get
		{
			byte[] array = new byte[16];
			System.Array.Copy(System.BitConverter.GetBytes(h1), 0, array, 0, 8);
			System.Array.Copy(System.BitConverter.GetBytes(h2), 0, array, 8, 8);
			return array;
		}
	}

	public MurmurHash128()
	{
		System.Random random = new System.Random();
		byte[] array = new byte[4];
		random.NextBytes(array);
		seed = (uint)System.BitConverter.ToInt32(array, 0);
	}

	public MurmurHash128(int seed)
	{
		this.seed = (uint)seed;
	}

	public byte[] ComputeHash(byte[] data, int offset, int count)
	{
		if (data == null)
		{
			throw new System.ArgumentNullException(efcrdmng.cwdobbgf("", 61720));
		}
		if (offset < 0)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		if (count < 0 || count > data.Length)
		{
			throw new System.ArgumentException();
		}
		if (data.Length - count < offset)
		{
			throw new System.ArgumentException();
		}
		HashCore(data, offset, count);
		return Hash;
	}

	public System.Guid ToGuid()
	{
		return new System.Guid(Hash);
	}

	private void HashCore(byte[] data, int offset, int count)
	{
		int i = 0;
		h1 = seed;
		h2 = seed;
		int blocks = count / 16;
		ulong k1;
		ulong k2;
		for (; i < blocks; i++)
		{
			ulong k = MurmurHashHelper.ReadUInt64(data, offset + 8 * (2 * i));
			k *= C1;
			k = MurmurHashHelper.RotateLeft(k, 31);
			k *= C2;
			h1 ^= k;
			h1 = MurmurHashHelper.RotateLeft(h1, 27);
			h1 += h2;
			h1 = h1 * 5 + 1390208809;
			k = MurmurHashHelper.ReadUInt64(data, offset + 8 * (2 * i + 1));
			k *= C2;
			k = MurmurHashHelper.RotateLeft(k, 33);
			k *= C1;
			h2 ^= k;
			h2 = MurmurHashHelper.RotateLeft(h2, 31);
			h2 += h1;
			h2 = h2 * 5 + 944331445;
		}
		int tail = offset + blocks * 16;
		k1 = 0uL;
		k2 = 0uL;
		switch (count & 0xF)
		{
		case 15:
			k2 ^= (ulong)((long)data[tail + 14] << 48);
			goto case 14;
		case 14:
			k2 ^= (ulong)((long)data[tail + 13] << 40);
			goto case 13;
		case 13:
			k2 ^= (ulong)((long)data[tail + 12] << 32);
			goto case 12;
		case 12:
			k2 ^= (ulong)((long)data[tail + 11] << 24);
			goto case 11;
		case 11:
			k2 ^= (ulong)((long)data[tail + 10] << 16);
			goto case 10;
		case 10:
			k2 ^= (ulong)((long)data[tail + 9] << 8);
			goto case 9;
		case 9:
			k2 ^= data[tail + 8];
			k2 *= C2;
			k2 = MurmurHashHelper.RotateLeft(k2, 33);
			k2 *= C1;
			h2 ^= k2;
			goto case 8;
		case 8:
			k1 ^= (ulong)((long)data[tail + 7] << 56);
			goto case 7;
		case 7:
			k1 ^= (ulong)((long)data[tail + 6] << 48);
			goto case 6;
		case 6:
			k1 ^= (ulong)((long)data[tail + 5] << 40);
			goto case 5;
		case 5:
			k1 ^= (ulong)((long)data[tail + 4] << 32);
			goto case 4;
		case 4:
			k1 ^= (ulong)((long)data[tail + 3] << 24);
			goto case 3;
		case 3:
			k1 ^= (ulong)((long)data[tail + 2] << 16);
			goto case 2;
		case 2:
			k1 ^= (ulong)((long)data[tail + 1] << 8);
			goto case 1;
		case 1:
			k1 ^= data[tail];
			k1 *= C1;
			k1 = MurmurHashHelper.RotateLeft(k1, 31);
			k1 *= C2;
			h1 ^= k1;
			break;
		default:
			throw new System.InvalidOperationException();
		case 0:
			break;
		}
		h1 ^= (ulong)count;
		h2 ^= (ulong)count;
		h1 += h2;
		h2 += h1;
		h1 = FinalMix(h1);
		h2 = FinalMix(h2);
		h1 += h2;
		h2 += h1;
	}

	private static ulong FinalMix(ulong value)
	{
		value ^= value >> 33;
		value *= 18397679294719823053uL;
		value ^= value >> 33;
		value *= 14181476777654086739uL;
		value ^= value >> 33;
		return value;
	}
}
