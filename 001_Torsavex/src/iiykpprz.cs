using Torsavex.Licensing;

/// <summary>
/// ECDSA parameters of one curve: key size, key data, curve, domain parameters and the encoded r.
/// </summary>
internal interface iiykpprz
{
	ECDsaKeySize wpkdtfiy { get; }

	byte[] wpkdtfiz { get; }

	iiykppvr wpkdtfja { get; }

	iiykppzd wpkdtfjb { get; }

	string wpkdtfjc { get; }
}
