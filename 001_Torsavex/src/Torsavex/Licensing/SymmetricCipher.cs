using System;
using System.Text;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Turns strings or byte arrays into ciphertext and back with one block engine, wrapped with
	/// padding when _padding is set; the string overloads UTF-8 encode the plaintext and carry the
	/// ciphertext as Base64 or through a caller-supplied IEncoding.
	/// </summary>
	internal sealed class SymmetricCipher
	{
		private readonly Encoding _encoding;

		private readonly iiykppxz _engine;

		/// <summary>
		/// Reassigned by every Process and ProcessChained call, so it only ever holds the cipher
		/// built for the most recent call.
		/// </summary>
		private iiykppzj _cipher;

		private iiykppzi _padding;

		public SymmetricCipher()
		{
			_engine = new iiykppzo();
			_padding = new iiykppzk();
			_encoding = Encoding.UTF8;
		}

		public string EncryptString(string text, byte[] key)
		{
			return Convert.ToBase64String(Process(true, _encoding.GetBytes(text), key));
		}

		/// <summary>
		/// Only the ciphertext bytes pass through the supplied encoding; the plaintext is still
		/// UTF-8, so DecryptString with the same IEncoding reverses it.
		/// </summary>
		public string EncryptString(string text, byte[] key, IEncoding encoding)
		{
			byte[] data = _encoding.GetBytes(text);
			byte[] data2 = Process(true, data, key);
			return encoding.Encode(data2);
		}

		public byte[] EncryptBytes(byte[] data, byte[] key)
		{
			return Process(true, data, key);
		}

		public string DecryptString(string text, byte[] key)
		{
			// Malformed Base64 makes Convert throw FormatException before any decryption runs.
			byte[] array = Process(false, Convert.FromBase64String(text), key);
			return _encoding.GetString(array, 0, array.Length);
		}

		public string DecryptString(string text, byte[] key, IEncoding encoding)
		{
			byte[] data = encoding.Decode(text);
			byte[] array = Process(false, data, key);
			return _encoding.GetString(array, 0, array.Length);
		}

		public byte[] DecryptBytes(byte[] data, byte[] key)
		{
			return Process(false, data, key);
		}

		/// <summary>
		/// Decrypting needs the same key and iv that were used to encrypt.
		/// </summary>
		public byte[] EncryptBytes(byte[] data, byte[] key, byte[] iv)
		{
			return ProcessChained(true, data, key, iv);
		}

		public byte[] DecryptBytes(byte[] data, byte[] key, byte[] iv)
		{
			return ProcessChained(false, data, key, iv);
		}

		private byte[] Process(bool forEncryption, byte[] data, byte[] key)
		{
			byte[] result;
			try
			{
				_cipher = ((_padding != null) ? new iiykppzj(_engine, _padding) : new iiykppzj(_engine));
				_cipher.wtumoody(forEncryption, new iiykppyx(key));
				result = _cipher.wtumooen(data);
			}
			catch (iiykppxw ex)
			{
				// Only the message is kept; exceptions of other types pass through unchanged.
				throw new InvalidOperationException(ex.Message);
			}
			return result;
		}

		private byte[] ProcessChained(bool forEncryption, byte[] data, byte[] key, byte[] iv)
		{
			iiykppyy parameters;
			byte[] result;
			try
			{
				// Same steps as Process, except the engine is first wrapped in iiykppzl and the
				// key is paired with the iv.
				_cipher = ((_padding != null) ? new iiykppzj(new iiykppzl(_engine), _padding) : new iiykppzj(new iiykppzl(_engine)));
				parameters = new iiykppyy(new iiykppyx(key), iv);
				_cipher.wtumoody(forEncryption, parameters);
				result = _cipher.wtumooen(data);
			}
			catch (iiykppxw ex)
			{
				throw new InvalidOperationException(ex.Message);
			}
			return result;
		}
	}
}
