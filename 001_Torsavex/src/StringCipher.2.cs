/*
 * Converts strings and byte arrays to AES ciphertext and back. String text is handled as UTF-8,
 * and ciphertext is carried as Base64 or through a caller-supplied IEncoding. Every public method
 * goes through CipherData, which builds a new transform object on each call.
 */
using System;
using System.Text;
using Torsavex.Licensing;

sealed class StringCipher {

	private readonly Encoding _encoder;
	private readonly IAesProvider _aesProvider;

	private AesManagedTransform _transform;
	private AesManagedTransformCache _transformCache;

	public StringCipher() {
		_aesProvider = new AesProvider();

		_transformCache = new DefaultAesManagedTransformCache();

		_encoder = Encoding.UTF8;
	}

	public string EncryptToBase64(string data, byte[] key) {
		return Convert.ToBase64String(this.CipherData(true, _encoder.GetBytes(data), key));
	}

	public string EncryptWithEncoder(string data, byte[] key, IEncoding encoder) {
		return encoder.Encode(this.CipherData(true, _encoder.GetBytes(data), key));
	}

	public byte[] EncryptBytes(byte[] data, byte[] key) {
		return this.CipherData(true, data, key);
	}

	public string DecryptFromBase64(string data, byte[] key) {
		byte[] plain = this.CipherData(false, Convert.FromBase64String(data), key);
		// Reads the plaintext bytes as UTF-8, the same encoding the encrypt methods use to turn
		// strings into bytes.
		return _encoder.GetString(plain, 0, plain.Length);
	}

	public string DecryptWithDecoder(string data, byte[] key, IEncoding encoder) {
		byte[] plain = this.CipherData(false, encoder.Decode(data), key);
		return _encoder.GetString(plain, 0, plain.Length);
	}

	private byte[] CipherData(bool isEncryption, byte[] data, byte[] key) {
		byte[] value;

		try {
			_transform = (_transformCache == null) ? new AesManagedTransform(_aesProvider) : new AesManagedTransform(_aesProvider, _transformCache);
			_transform.InitTransform(isEncryption, new AesManagedKey(key));
			value = _transform.TransformFinalBlock(data);
		} catch (AesManagedException exc) {
			throw new InvalidOperationException(exc.Message);
		}

		return value;
	}

}
