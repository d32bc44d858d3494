/*
 * Encrypts and decrypts byte arrays under a password using BouncyCastle block ciphers in CBC mode
 * with PKCS7 padding. Encrypt and Decrypt hash the ASCII password with SHA-256 and use AES.
 * DecryptLegacy reads DES-encrypted data and has no matching encrypt. All three end in Process,
 * which runs the initialized cipher over the data in one pass.
 */
using System;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

internal static class SymmetricCipher
{
	public static byte[] Encrypt(string password, byte[] data)
	{
		return SymmetricCipher.Transform(password, data, true);
	}

	public static byte[] Decrypt(string password, byte[] data)
	{
		return SymmetricCipher.Transform(password, data, false);
	}

	public static byte[] DecryptLegacy(string password, byte[] data)
	{
		byte[] key = Encoding.ASCII.GetBytes(password);
		// The ASCII bytes are cut or zero-padded to exactly 8 bytes, the DES key size. The IV is
		// copied before the key bytes are changed.
		Array.Resize<byte>(ref key, 8);
		byte[] iv = (byte[])key.Clone();
		for (int i = 0; i < key.Length; i++)
		{
			// The math is done in int and truncated to a byte. key[0] changes first, so later
			// bytes use its new value: key[0]=1 becomes -3, stored as 253, and then key[1] becomes
			// 2*key[1] - 5*253.
			key[i] = (byte)(2 * key[i] - 5 * key[0]);
		}
		PaddedBufferedBlockCipher paddedBufferedBlockCipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new DesEngine()), new Pkcs7Padding());
		paddedBufferedBlockCipher.Init(false, new ParametersWithIV(new KeyParameter(key), iv));
		return SymmetricCipher.Process(paddedBufferedBlockCipher, data);
	}

	private static byte[] Transform(string password, byte[] data, bool forEncryption)
	{
		Sha256Digest sha256Digest = new Sha256Digest();
		byte[] bytes = Encoding.ASCII.GetBytes(password);
		byte[] hash = new byte[sha256Digest.GetDigestSize()];
		sha256Digest.BlockUpdate(bytes, 0, bytes.Length);
		sha256Digest.DoFinal(hash, 0);
		byte[] key = new byte[16];
		byte[] iv = new byte[16];
		// The first 16 digest bytes become the AES-128 key and the last 16 the IV, so one password
		// always gives the same key and IV.
		Array.Copy(hash, 0, key, 0, 16);
		Array.Copy(hash, 16, iv, 0, 16);
		PaddedBufferedBlockCipher paddedBufferedBlockCipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new AesEngine()), new Pkcs7Padding());
		paddedBufferedBlockCipher.Init(forEncryption, new ParametersWithIV(new KeyParameter(key), iv));
		return SymmetricCipher.Process(paddedBufferedBlockCipher, data);
	}

	private static byte[] Process(PaddedBufferedBlockCipher cipher, byte[] data)
	{
		// GetOutputSize is an upper bound; on decryption, padding removal makes the real length
		// shorter, so the buffer is trimmed. Encrypting 20 bytes gives 32; decrypting those 32
		// gives a 32-byte buffer trimmed to 20. A wrong password usually makes DoFinal throw when
		// the padding check fails.
		byte[] array = new byte[cipher.GetOutputSize(data.Length)];
		int length = cipher.ProcessBytes(data, 0, data.Length, array, 0);
		length += cipher.DoFinal(array, length);
		if (length == array.Length)
		{
			return array;
		}
		byte[] result = new byte[length];
		Array.Copy(array, 0, result, 0, length);
		return result;
	}
}
