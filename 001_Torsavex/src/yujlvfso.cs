/*
 * Checks a signature over a message against a Base32 public key whose decoded bytes also choose
 * the key profile. The message is hashed into a 20-byte digest, and the profile's encodedR value
 * is passed as the first signature part.
 */
using Torsavex.Licensing;

internal sealed class yujlvfso
{
	public yujlvfso()
	{
	}

	public bool fvmugoby(string publicKey, byte[] message, byte[] signature)
	{
		Base32Encoding @base = new Base32Encoding();
		byte[] array = @base.Decode(publicKey);
		yujlvfsh keyProfile = yujlvfsi.jdhpsewd(array);
		yujlvgaq publicKeyParameters = new yujlvgaq(keyProfile.txftfrxx.rkarannh(array), keyProfile.txftfrxy);
		yujlvgaa signer = new yujlvgaa();
		signer.pojrakfn(false, publicKeyParameters);
		yujlvgbl digest = new yujlvgbl();
		digest.rbefbwmp(message, 0, message.Length);
		byte[] hash = new byte[20];
		digest.wgbotmvk(hash, 0);
		return signer.pojrakfp(hash, new yujlvfxz(@base.Decode(keyProfile.txftfrxz)), new yujlvfxz(signature));
	}
}
