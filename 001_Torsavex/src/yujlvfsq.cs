/*
 * Handles key pairs for one key profile: it writes them to a compact binary form and reads them
 * back, generates new pairs, signs and verifies. Reading the binary form replaces the profile with
 * the one named by the stored key size. Signing replays the profile seed as its random source, so
 * only the second signature value has to travel, and verification adds the profile's encodedR back
 * as the first.
 */
using System;
using System.IO;
using Torsavex.Licensing;

internal sealed class yujlvfsq
{
	private yujlvfzc random;

	private yujlvfsh keyProfile;

	public yujlvfsh oajoaguh
	{
		get
		{
			return keyProfile;
		}
	}

	public yujlvfsq(yujlvfsh profile)
	{
		random = new yujlvfzc();
		keyProfile = profile;
	}

	/// <summary>
	/// Layout: an Int16 key size, then an Int32 length and the decoded public key bytes, then the
	/// same pair for the private key only when it is non-empty. For example, a 20-byte public key
	/// with no private key gives 2 + 4 + 20 = 26 bytes.
	/// </summary>
	public byte[] qgknfcuf(yujlvfsp keyPair)
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
		try
		{
			binaryWriter.Write((short)keyProfile.txftfrxv);
			Base32Encoding @base = new Base32Encoding();
			byte[] array = @base.Decode(keyPair.xctrnojy);
			binaryWriter.Write(array.Length);
			binaryWriter.Write(array);
			if (!string.IsNullOrEmpty(keyPair.xctrnojz))
			{
				array = @base.Decode(keyPair.xctrnojz);
				binaryWriter.Write(array.Length);
				binaryWriter.Write(array);
			}
		}
		finally
		{
			if (binaryWriter != null)
			{
				((IDisposable)binaryWriter).Dispose();
			}
		}
		// MemoryStream.ToArray still works after the writer has disposed the stream, so the bytes
		// can be taken after the finally block.
		return memoryStream.ToArray();
	}

	public yujlvfsp qgknfcug(byte[] data)
	{
		yujlvfsp result = default(yujlvfsp);
		MemoryStream memoryStream = new MemoryStream(data);
		BinaryReader binaryReader = new BinaryReader(memoryStream);
		try
		{
			ECDsaKeySize keySize = (ECDsaKeySize)binaryReader.ReadInt16();
			// This replaces the profile given to the constructor, so later signing and
			// verification use the size stored in the data.
			keyProfile = yujlvfsi.jdhpsewc(keySize);
			int publicLength = binaryReader.ReadInt32();
			byte[] publicBytes = new byte[publicLength];
			binaryReader.Read(publicBytes, 0, publicLength);
			Base32Encoding @base = new Base32Encoding();
			result.xctrnojy = @base.Encode(publicBytes);
			// The private section is optional and is read only when bytes remain after the public
			// key, which matches the writer leaving it out when empty.
			if (memoryStream.Position < data.Length)
			{
				int privateLength = binaryReader.ReadInt32();
				byte[] privateBytes = new byte[privateLength];
				binaryReader.Read(privateBytes, 0, privateLength);
				result.xctrnojz = @base.Encode(privateBytes);
			}
		}
		finally
		{
			if (binaryReader != null)
			{
				((IDisposable)binaryReader).Dispose();
			}
		}
		return result;
	}

	/// <summary>
	/// Generates a new pair on the profile's domain parameters with this instance's random source
	/// and returns both halves Base32-encoded.
	/// </summary>
	public yujlvfsp qgknfcuh()
	{
		yujlvgbf generator = new yujlvgbf();
		yujlvgan generationParameters = new yujlvgan(keyProfile.txftfrxy, random);
		generator.rhlgnhww(generationParameters);
		yujlvfzh keyPair = generator.rhlgnhwx();
		yujlvfsp result = default(yujlvfsp);
		Base32Encoding @base = new Base32Encoding();
		yujlvgap privateKey = (yujlvgap)keyPair.iovwhtlz;
		result.xctrnojz = @base.Encode(privateKey.qweunfct.vrlevnjd());
		yujlvgaq publicKey = (yujlvgaq)keyPair.iovwhtly;
		result.xctrnojy = @base.Encode(publicKey.lpgvfjyp.wyylqpdj());
		return result;
	}

	/// <summary>
	/// The random source replays the profile seed, so the nonce is fixed and the first signature
	/// value is expected to equal the profile's encodedR. Only the second value is returned.
	/// </summary>
	public byte[] qgknfcui(string privateKey, byte[] message)
	{
		if (privateKey == null)
		{
			throw new ArgumentNullException(yujlvgfv.wlwbpyjg("Ǳ", 58825));
		}
		if (privateKey.Length == 0)
		{
			throw new ArgumentException(yujlvgfv.wlwbpyjg("Ǳ", 58825));
		}
		Base32Encoding @base = new Base32Encoding();
		yujlvgap privateKeyParameters = new yujlvgap(new yujlvfxz(@base.Decode(privateKey)), keyProfile.txftfrxy);
		yujlvfzc fixedRandom = yujlvfsr.twpxpiiw(keyProfile.txftfrxw);
		yujlvgat signingParameters = new yujlvgat(privateKeyParameters, fixedRandom);
		yujlvgaa signer = new yujlvgaa();
		signer.pojrakfn(true, signingParameters);
		yujlvgbl digest = new yujlvgbl();
		digest.rbefbwmp(message, 0, message.Length);
		byte[] hash = new byte[20];
		digest.wgbotmvk(hash, 0);
		yujlvfxz[] signature = signer.pojrakfo(hash);
		// A mismatch means the key does not fit this profile's seed and encodedR, and the
		// shortened signature could not be checked, so signing stops with an exception.
		if (@base.Encode(signature[0].vrlevnjd()) != keyProfile.txftfrxz)
		{
			throw new InvalidOperationException(yujlvgfv.wlwbpyjg("Ƿ", 60311));
		}
		return signature[1].vrlevnjd();
	}

	/// <summary>
	/// Same check as the standalone verifier, but the profile comes from this instance rather than
	/// from the key bytes. An empty message is accepted, and only a null one is rejected.
	/// </summary>
	public bool qgknfcuj(string publicKey, byte[] message, byte[] signature)
	{
		if (publicKey == null)
		{
			throw new ArgumentNullException(yujlvgfv.wlwbpyjg("Ƿ", 63356));
		}
		if (publicKey.Length == 0)
		{
			throw new ArgumentException(yujlvgfv.wlwbpyjg("Ƿ", 63356));
		}
		if (message == null)
		{
			throw new ArgumentNullException(yujlvgfv.wlwbpyjg("Ƿ", 61326));
		}
		if (signature == null)
		{
			throw new ArgumentNullException(yujlvgfv.wlwbpyjg("Ƿ", 61835));
		}
		Base32Encoding @base = new Base32Encoding();
		yujlvgaq publicKeyParameters = new yujlvgaq(keyProfile.txftfrxx.rkarannh(@base.Decode(publicKey)), keyProfile.txftfrxy);
		yujlvgaa signer = new yujlvgaa();
		signer.pojrakfn(false, publicKeyParameters);
		yujlvgbl digest = new yujlvgbl();
		digest.rbefbwmp(message, 0, message.Length);
		byte[] hash = new byte[20];
		digest.wgbotmvk(hash, 0);
		return signer.pojrakfp(hash, new yujlvfxz(@base.Decode(keyProfile.txftfrxz)), new yujlvfxz(signature));
	}
}
