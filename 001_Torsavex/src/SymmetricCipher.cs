/*
 * Encrypts and decrypts byte arrays and UTF-8 strings with one shared engine. String overloads
 * turn text into bytes, run Process, then emit Base64 or the text form from a supplied IEncoding,
 * and decryption reverses those steps. Each Process call builds a new kubsflvc, initializes it
 * with direction and key (plus an IV in the four-argument form), and processes the whole input in
 * one call.
 */
using Torsavex.Licensing;
using System;
using System.Text;
internal sealed class SymmetricCipher {
	private readonly System.Text.Encoding encoding;

	private readonly kubsflts engine;

	/// <summary>
	/// Reassigned by every Process call, so it only ever holds the most recent call's cipher.
	/// </summary>
	private kubsflvc cipher;

	private kubsflvb padding;

	public SymmetricCipher() {
		engine = new kubsflvh();
		padding = new kubsflvd();
		encoding = System.Text.Encoding.UTF8;
	}

	public string EncryptString(string value, byte[] key) {
		return System.Convert.ToBase64String(Process(true, encoding.GetBytes(value), key));
	}

	public string EncryptString(string value, byte[] key, Torsavex.Licensing.IEncoding textEncoding) {
		byte[] data = encoding.GetBytes(value);
		byte[] result = Process(true, data, key);
		return textEncoding.Encode(result);
	}

	public byte[] Encrypt(byte[] data, byte[] key) {
		return Process(true, data, key);
	}

	public string DecryptString(string value, byte[] key) {
		byte[] result = Process(false, System.Convert.FromBase64String(value), key);
		return encoding.GetString(result, 0, result.Length);
	}

	public string DecryptString(string value, byte[] key, Torsavex.Licensing.IEncoding textEncoding) {
		byte[] data = textEncoding.Decode(value);
		byte[] result = Process(false, data, key);
		return encoding.GetString(result, 0, result.Length);
	}

	public byte[] Decrypt(byte[] data, byte[] key) {
		return Process(false, data, key);
	}

	public byte[] Encrypt(byte[] value, byte[] key, byte[] iv) {
		return Process(true, value, key, iv);
	}

	public byte[] Decrypt(byte[] value, byte[] key, byte[] iv) {
		return Process(false, value, key, iv);
	}

	private byte[] Process(bool forEncryption, byte[] value, byte[] key) {
		byte[] result;
		try {
			// The constructor always sets padding, so here the padded constructor is chosen.
			cipher = ((padding != null) ? new kubsflvc(engine, padding) : new kubsflvc(engine));
			cipher.wuvirmdq(forEncryption, new kubsfluq(key));
			result = cipher.wuvirmef(value);
		} catch (kubsfltp ex) {
			throw new System.InvalidOperationException(ex.Message);
		}

		return result;
	}

	private byte[] Process(bool forEncryption, byte[] value, byte[] key, byte[] iv) {
		byte[] result;
		try {
			// Only the IV path wraps the engine in kubsflve before building the cipher.
			kubsflts mode = new kubsflve(engine);
			cipher = ((padding != null) ? new kubsflvc(mode, padding) : new kubsflvc(mode));
			kubsfltx keyParameter = new kubsfluq(key);
			kubsflur parameters = new kubsflur(keyParameter, iv);
			cipher.wuvirmdq(forEncryption, parameters);
			result = cipher.wuvirmef(value);
		} catch (kubsfltp ex) {
			// Only kubsfltp is converted to InvalidOperationException, keeping its message; other
			// exceptions pass through unchanged.
			throw new System.InvalidOperationException(ex.Message);
		}

		return result;
	}
}
