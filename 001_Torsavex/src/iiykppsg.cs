/*
 * Checks a signature against data using a Base32-encoded public key. The key's bytes select a
 * parameter set and are decoded to a point on that set's curve. The data is hashed and then
 * verified together with the signature.
 */
using Torsavex;
using Torsavex.Licensing;
using System.Security.Cryptography;

internal sealed class iiykppsg
{
	public iiykppsg()
	{
	}

	public bool mrjsnysp(string encodedPublicKey, byte[] data, byte[] signature)
	{
		byte[] publicKeyBytes = null;
		iiykpprz keyParameters = null;
		iiykppzh publicKey = null;
		Base32Encoding base32Encoding = new Base32Encoding();
		publicKeyBytes = base32Encoding.Decode(encodedPublicKey);
		// The same decoded bytes are used twice: once to choose the parameter set and again as the
		// point encoding.
		keyParameters = ECCurveFactory.FromPublicKey(publicKeyBytes);
		publicKey = new iiykppzh(keyParameters.wpkdtfja.DecodePoint(publicKeyBytes), keyParameters.wpkdtfjb);
		iiykppys signer = new iiykppys();
		signer.Init(false, publicKey);
		iiykppzw digest = new iiykppzw();
		digest.BlockUpdate(data, 0, data.Length);
		// DoFinal writes the digest from offset 0, so its output has to fit these 20 bytes.
		byte[] hash = new byte[20];
		digest.DoFinal(hash, 0);
		// The first value comes from the chosen parameter set's Base32 string, not from the
		// caller.
		return signer.VerifySignature(hash, new iiykppvp(base32Encoding.Decode(keyParameters.wpkdtfjc)), new iiykppvp(signature));
	}
}
