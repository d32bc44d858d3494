/*
 * Chooses one of five key-size implementations of gfbidunu, either from an ECDsaKeySize value or
 * from the length of a byte array. Each method returns a new instance on every call and throws
 * ArgumentException when nothing matches. The two length methods test fixed bands in ascending
 * order, and no two bands within one method overlap.
 */
using System;
using Torsavex.Licensing;

internal static class gfbidunv
{
	public static gfbidunu hmkvslwt(ECDsaKeySize keySize)
	{
		switch (keySize)
		{
			case ECDsaKeySize.KeySize112bit:
				return new gfbidunw();
			case ECDsaKeySize.KeySize192bit:
				return new gfbidunx();
			case ECDsaKeySize.KeySize256bit:
				return new gfbiduny();
			case ECDsaKeySize.KeySize384bit:
				return new gfbidunz();
			case ECDsaKeySize.KeySize521bit:
				return new gfbiduoa();
			default:
				// Reached for any value outside the five named members, such as an integer cast to
				// the enum.
				throw new ArgumentException(gfbidvbk.oqvulxug("àÑäÞÞãÚÝé¬¿Á¨§Â­º°Á¡¶½´©­Ì¿¥´§¹¿Ë»­", 63205));
		}
	}

	public static gfbidunu hmkvslwu(byte[] data)
	{
		int length = data.Length;
		// For example, 65 bytes fall in the 64 to 65 band and give the 256-bit class, while 50
		// bytes match no band.
		if (length >= 28 && length <= 29)
		{
			return new gfbidunw();
		}

		if (length >= 48 && length <= 49)
		{
			return new gfbidunx();
		}

		if (length >= 64 && length <= 65)
		{
			return new gfbiduny();
		}

		if (length >= 96 && length <= 97)
		{
			return new gfbidunz();
		}

		if (length >= 130 && length <= 133)
		{
			return new gfbiduoa();
		}

		throw new ArgumentException(string.Format(gfbidvbk.oqvulxug("àÑàÉÞÕÆà¸´¿½ÁÅ¿¤£¬¶±½ÇÙÉÓÔãó", 62916), (object)length));
	}

	public static gfbidunu hmkvslwv(byte[] data)
	{
		int length = data.Length;
		// These bands sit near half of those in hmkvslwu, so 48 or 49 bytes mean 384-bit here but
		// 192-bit there.
		if (length >= 12 && length <= 14)
		{
			return new gfbidunw();
		}

		if (length >= 23 && length <= 25)
		{
			return new gfbidunx();
		}

		if (length >= 32 && length <= 33)
		{
			return new gfbiduny();
		}

		if (length >= 48 && length <= 49)
		{
			return new gfbidunz();
		}

		if (length >= 65 && length <= 66)
		{
			return new gfbiduoa();
		}

		throw new ArgumentException(string.Format(gfbidvbk.oqvulxug("àÑàÉÞöåç¸´¿½ÁÅ¿¤£¬¶±½ÇÙÊÓÓåó", 59867), (object)length));
	}
}
