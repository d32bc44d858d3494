/*
 * Draws a random tpiaforf between min and max inclusive, and wraps piqwogdi to return a value's
 * unsigned bytes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

internal sealed class BigIntegerHelper
{
	private BigIntegerHelper()
	{
	}

	public static byte[] AsUnsignedByteArray(tpiaforf value)
	{
		return value.piqwogdi();
	}

	public static tpiaforf CreateRandomInRange(tpiaforf min, tpiaforf max, tpiafosi random)
	{
		// num is min compared with max. Zero returns min unchanged, a positive result throws
		// ArgumentException, and a negative one falls through to the random draw.
		int num = min.piqwogbv(max);
		if (num >= 0)
		{
			if (num > 0)
			{
				throw new ArgumentException(tpiafozv.dxjhseum(23716));
			}
			return min;
		}
		if (min.xlwedvjd > max.xlwedvjd / 2)
		{
			return CreateRandomInRange(tpiaforf.akjyfdyq, max.piqwogdf(min), random).piqwogbo(min);
		}
		// Up to 1000 draws, each sized by max's xlwedvjd. The first draw that compares between min
		// and max inclusive is returned.
		for (int i = 0; i < 1000; i++)
		{
			tpiaforf candidate = new tpiaforf(max.xlwedvjd, random);
			if (candidate.piqwogbv(min) >= 0 && candidate.piqwogbv(max) <= 0)
			{
				return candidate;
			}
		}
		return new tpiaforf(max.piqwogdf(min).xlwedvjd - 1, random).piqwogbo(min);
	}
}
