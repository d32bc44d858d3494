/*
 * Encrypts and decrypts whole byte arrays with AES in ECB mode and PKCS7 padding, using
 * BouncyCastle. Both public methods pass through Process, which builds a new buffered cipher on
 * each call, keys it and handles all the data in one DoFinal, so no cipher state carries over
 * between calls.
 */
using System;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

internal sealed class AesCipher
{
	private readonly Encoding encoding;

	private readonly IBlockCipher engine;

	private PaddedBufferedBlockCipher cipher;

	private IBlockCipherPadding padding;

	public AesCipher()
	{
		this.engine = new AesEngine();
		this.padding = new Pkcs7Padding();
		this.encoding = Encoding.UTF8;
	}

	public byte[] Encrypt(byte[] data, byte[] key)
	{
		// Encryption pads the output up to a whole 16-byte block, so 20 input bytes become 32.
		return this.Process(true, data, key);
	}

	public byte[] Decrypt(byte[] data, byte[] key)
	{
		return this.Process(false, data, key);
	}

	private byte[] Process(bool forEncryption, byte[] data, byte[] key)
	{
		byte[] result;
		try
		{
			// A fresh buffered cipher is needed on each call because Init and DoFinal work on this
			// one object.
			this.cipher = ((this.padding != null) ? new PaddedBufferedBlockCipher(new EcbBlockCipher(this.engine), this.padding) : new PaddedBufferedBlockCipher(new EcbBlockCipher(this.engine)));
			// The key length picks AES-128, AES-192 or AES-256, so it must be 16, 24 or 32 bytes.
			this.cipher.Init(forEncryption, new KeyParameter(key));
			// When decrypting, DoFinal strips the PKCS7 padding and throws if the padding is bad.
			result = this.cipher.DoFinal(data);
		}
		catch (CryptoException ex)
		{
			// Only the message survives this rethrow; the exception type and inner exception are
			// dropped.
			throw new Exception(ex.Message);
		}
		return result;
	}
}
