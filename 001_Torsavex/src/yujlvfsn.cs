/*
 * Supplies a fixed profile for 521-bit ECDSA keys. The constructor fills a seed, the encodedR
 * string, and a curve and domain parameters built from one looked-up parameter set, and the
 * properties only return these stored values.
 */
using Torsavex.Licensing;

internal sealed class yujlvfsn : yujlvfsh
{
	private byte[] seed;

	private yujlvfyb curve;

	private yujlvgam domainParameters;

	private string encodedR;

	public ECDsaKeySize txftfrxv
	{
		get
		{
			return ECDsaKeySize.KeySize521bit;
		}
	}

	public byte[] txftfrxw
	{
		get
		{
			return seed;
		}
	}

	public yujlvfyb txftfrxx
	{
		get
		{
			return curve;
		}
	}

	public yujlvgam txftfrxy
	{
		get
		{
			return domainParameters;
		}
	}

	public string txftfrxz
	{
		get
		{
			return encodedR;
		}
	}

	public yujlvfsn()
	{
		seed = yujlvfxg.eptknrrh(new yujlvfxz(yujlvgfv.wlwbpyjg("е", 58516), 16));
		encodedR = yujlvgfv.wlwbpyjg("Ǒ", 60648);
		yujlvger curveParameters = yujlvgfh.fsmlrygi(yujlvgfv.wlwbpyjg("Ǖ", 60044));
		curve = curveParameters.pkxitrpd;
		// The domain parameters reuse the same curve object kept in curve, together with three
		// further values from the same parameter set.
		domainParameters = new yujlvgam(curveParameters.pkxitrpd, curveParameters.pkxitrpe, curveParameters.pkxitrpf, curveParameters.pkxitrpg);
	}
}
