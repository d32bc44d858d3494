/*
 * Helpers over iovmoqus values: an unsigned byte form, and a random value lying between min and
 * max inclusive.
 */
using System;

internal sealed class BigIntegers
{
	private BigIntegers()
	{
	}

	public static byte[] AsUnsignedByteArray(iovmoqus n)
	{
		return n.uxlaydrs();
	}
	public static iovmoqus CreateRandomInRange(iovmoqus min, iovmoqus max, iovmoqvv random)
	{
		var cmp = min.uxlaydqf(max);

		// Equal bounds return min, and min above max throws.
		if (cmp >= 0)
		{
			if (cmp > 0)
				throw new ArgumentException(iovmordj.rlynaauu(48643));

			return min;
		}

		// When min's urrdaqlo exceeds half of max's, recurses from jmnmpdce to max.uxlaydrp(min)
		// and applies uxlaydpy(min) to the result.
		if (min.urrdaqlo > max.urrdaqlo / 2)
			return CreateRandomInRange(iovmoqus.jmnmpdce, max.uxlaydrp(min), random).uxlaydpy(min);

		// Makes up to 1000 draws sized by max's urrdaqlo and returns the first that falls between
		// min and max, then falls back to a single draw.
		for (var i = 0; i < 1000; ++i)
		{
			var x = new iovmoqus(max.urrdaqlo, random);

			if (x.uxlaydqf(min) >= 0 && x.uxlaydqf(max) <= 0)
			{
				return x;
			}
		}

		return new iovmoqus(max.uxlaydrp(min).urrdaqlo - 1, random).uxlaydpy(min);
	}
}
