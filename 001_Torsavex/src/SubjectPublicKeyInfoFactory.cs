/*
 * Builds an iovmorbu from an iovmoqwb key, rejecting null and any key whose hshnqprn is set. An
 * iovmoqxo key is wrapped with iovmorcd.ljutuflk and iovmoraa.okfbjsno around an iovmorbw built
 * from two of its members. An iovmoqxj key branches on its jpcfydfg string: either a fixed 64-byte
 * encoding with named parameters, or iovmorbj parameters taken from jpcfydfi or from the domain.
 * Any other key type throws.
 */
using System;

internal sealed class SubjectPublicKeyInfoFactory
{
	private SubjectPublicKeyInfoFactory()
	{
	}
	public static iovmorbu CreateSubjectPublicKeyInfo(iovmoqwb key)
	{
		if (key == null)
			throw new ArgumentNullException(iovmordj.rlynaauu(48699));
		if (key.hshnqprn)
			throw new ArgumentException(iovmordj.rlynaauu(48726), iovmordj.rlynaauu(48699));

		var rsaKey = key as iovmoqxo;
		if (rsaKey != null)
		{
			var algorithm = new iovmorbs(iovmorcd.ljutuflk, iovmoraa.okfbjsno);
			return new iovmorbu(algorithm,
				new iovmorbw(rsaKey.ohdmylyo, rsaKey.ohdmylyp).yugofhlq());
		}

		var ecKey = key as iovmoqxj;
		if (ecKey != null)
		{
			if (ecKey.jpcfydfg == iovmordj.rlynaauu(47523))
			{
				// This branch needs jpcfydfi, and without it throws.
				if (ecKey.jpcfydfi == null)
					throw Platform.CreateNotImplementedException(iovmordj.rlynaauu(48113));

				var q = ecKey.ecvcstvw;
				var x = q.lfilfhmt.mgvqfyuk();
				var y = q.lfilfhmu.mgvqfyuk();
				// Holds 32 bytes for each of the two values taken from ecvcstvw, filled by
				// ExtractBytes at offsets 0 and 32.
				var encoded = new byte[64];
				ExtractBytes(encoded, 0, x);
				ExtractBytes(encoded, 32, y);

				var gostParams = new iovmorcn(ecKey.jpcfydfi, iovmorci.qwgufwke);
				var algorithm = new iovmorbs(iovmorci.qwgufwkb, gostParams.yugofhlq());

				return new iovmorbu(algorithm, new iovmorad(encoded));
			}
			else
			{
				iovmorbj parameters;
				// With no jpcfydfi, the parameters are built from the five values of jpcfydfh.
				if (ecKey.jpcfydfi == null)
				{
					var domain = ecKey.jpcfydfh;
					var curve = new iovmorbl(
						domain.vuoxbnbv, domain.vuoxbnbw, domain.vuoxbnbx, domain.vuoxbnby,
						domain.gsubtmxi());

					parameters = new iovmorbj(curve);
				}
				else
				{
					parameters = new iovmorbj(ecKey.jpcfydfi);
				}

				var point = (iovmoqyq)new iovmorbn(ecKey.ecvcstvw).yugofhlq();
				var algorithm = new iovmorbs(iovmorbr.pjxrvbcl, parameters.yugofhlq());

				return new iovmorbu(algorithm, point.qdmxqafa());
			}
		}

		throw new ArgumentException(iovmordj.rlynaauu(46448) + key.GetType().FullName);
	}

	private static void ExtractBytes(byte[] encoding, int offset, iovmoqus value)
	{
		var bytes = value.uxlaydrr();
		// Copies (urrdaqlo + 7) / 8 bytes in reverse, so an urrdaqlo of 256 gives 32 bytes, with
		// the last byte of uxlaydrr's output written first at offset.
		var count = (value.urrdaqlo + 7) / 8;
		for (var i = 0; i < count; i++)
			encoding[offset + i] = bytes[bytes.Length - 1 - i];
	}
}
