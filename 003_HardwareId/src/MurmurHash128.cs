/*
 * Computes a 128-bit hash of a byte range from a 32-bit seed, mixing 16-byte blocks and then up to
 * 15 tail bytes. ComputeHash checks the range, and HashCore resets h1 and h2 to the seed and mixes
 * the data into them. Hash and ToGuid then read the result of the most recent call as 16 bytes, in
 * the platform's byte order. Before any ComputeHash both halves are zero.
 */
using System;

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
			byte[] hash = new byte[16];
			Array.Copy(BitConverter.GetBytes(h1), 0, hash, 0, 8);
			Array.Copy(BitConverter.GetBytes(h2), 0, hash, 8, 8);
			return hash;
		}
	}

	/// <summary>
	/// A random seed means two default instances hash the same input differently; pass a seed to
	/// get repeatable results.
	/// </summary>
	public MurmurHash128()
	{
		byte[] seedBytes = new byte[4];
		new Random().NextBytes(seedBytes);
		seed = (uint)BitConverter.ToInt32(seedBytes, 0);
	}

	public MurmurHash128(int seed)
	{
		this.seed = (uint)seed;
	}

	public byte[] ComputeHash(byte[] data, int offset, int length)
	{
		if (data == null)
		{
			throw new ArgumentNullException("source");
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (length < 0 || length > data.Length)
		{
			throw new ArgumentException();
		}
		// Keeps offset + length inside the array without adding them. With 10 bytes, length 8 and
		// offset 3, 10 - 8 = 2 is less than 3, so this throws.
		if (data.Length - length < offset)
		{
			throw new ArgumentException();
		}
		HashCore(data, offset, length);
		return Hash;
	}

	public Guid ToGuid()
	{
		return new Guid(Hash);
	}

	private void HashCore(byte[] data, int offset, int length)
	{
		int blockCount = length / 16;
		h1 = seed;
		h2 = seed;
		for (int i = 0; i < blockCount; i++)
		{
			// Block i spans bytes offset+16i to offset+16i+15: k1 takes the first eight and k2 the
			// next eight.
			ulong k1 = HashBits.ReadUInt64(data, offset + i * 8 * 2);
			ulong k2 = HashBits.ReadUInt64(data, offset + 8 * (i * 2 + 1));
			k1 *= C1;
			k1 = HashBits.RotateLeft(k1, 31);
			k1 *= C2;
			h1 ^= k1;
			h1 = HashBits.RotateLeft(h1, 27);
			h1 += h2;
			h1 = h1 * 5 + 1390208809;
			k2 *= C2;
			k2 = HashBits.RotateLeft(k2, 33);
			k2 *= C1;
			h2 ^= k2;
			h2 = HashBits.RotateLeft(h2, 31);
			h2 += h1;
			h2 = h2 * 5 + 944331445;
		}
		int tail = offset + blockCount * 16;
		ulong tailLow = 0uL;
		ulong tailHigh = 0uL;
		// The low four bits give the leftover byte count. For length 21 there is one block and 5
		// tail bytes, so cases 5 down to 1 fill tailLow and only h1 changes. A count of 9 or more
		// also fills tailHigh, which mixes into h2.
		switch (length & 0xF)
		{
		case 15:
			tailHigh ^= (ulong)data[tail + 14] << 48;
			goto case 14;
		case 14:
			tailHigh ^= (ulong)data[tail + 13] << 40;
			goto case 13;
		case 13:
			tailHigh ^= (ulong)data[tail + 12] << 32;
			goto case 12;
		case 12:
			tailHigh ^= (ulong)data[tail + 11] << 24;
			goto case 11;
		case 11:
			tailHigh ^= (ulong)data[tail + 10] << 16;
			goto case 10;
		case 10:
			tailHigh ^= (ulong)data[tail + 9] << 8;
			goto case 9;
		case 9:
			tailHigh ^= data[tail + 8];
			tailHigh *= C2;
			tailHigh = HashBits.RotateLeft(tailHigh, 33);
			tailHigh *= C1;
			h2 ^= tailHigh;
			goto case 8;
		case 8:
			tailLow ^= (ulong)data[tail + 7] << 56;
			goto case 7;
		case 7:
			tailLow ^= (ulong)data[tail + 6] << 48;
			goto case 6;
		case 6:
			tailLow ^= (ulong)data[tail + 5] << 40;
			goto case 5;
		case 5:
			tailLow ^= (ulong)data[tail + 4] << 32;
			goto case 4;
		case 4:
			tailLow ^= (ulong)data[tail + 3] << 24;
			goto case 3;
		case 3:
			tailLow ^= (ulong)data[tail + 2] << 16;
			goto case 2;
		case 2:
			tailLow ^= (ulong)data[tail + 1] << 8;
			goto case 1;
		case 1:
			tailLow ^= data[tail];
			tailLow *= C1;
			tailLow = HashBits.RotateLeft(tailLow, 31);
			tailLow *= C2;
			h1 ^= tailLow;
			break;
		case 0:
			break;
		default:
			throw new InvalidOperationException();
		}
		// Folding in the length keeps inputs that differ only by trailing zero bytes from hashing
		// alike.
		h1 ^= (ulong)length;
		h2 ^= (ulong)length;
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
		return value ^ (value >> 33);
	}
}
