/*
 * Holds an RSA key as byte arrays for the blob, modulus, exponent, inverseQ and the p, q, dp, dq
 * and d values, and builds an RSA instance from it. Keys arrive through static loaders (key text,
 * a file path or bytes with a password, or an X509 certificate) or through constructors that read
 * a binary stream from bytes or a file, or that import RSAParameters. Apart from Load(string) and
 * the constructors, every member works through tpiafpag.dxjhsevk.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torsavex.Licensing
{
	internal sealed class RsaKey
	{
		private byte[] blob;

		private byte[] modulus;

		private byte[] exponent;

		private byte[] p;

		private byte[] q;

		private byte[] dp;

		private byte[] dq;

		private byte[] inverseQ;

		private byte[] d;

		/// <summary>
		/// Any exception thrown by Parse surfaces as an InvalidOperationException, with the
		/// original kept as InnerException. A successful parse is returned unchanged.
		/// </summary>
		public static RsaKey Load(string key)
		{
			RsaKey result;
			try
			{
				result = RsaKey.Parse(key);
			}
			catch (Exception innerException)
			{
				throw new InvalidOperationException(tpiafozv.dxjhseum(24338), innerException);
			}
			return result;
		}

		public static RsaKey Load(string path, string password)
		{
			object[] array = new object[]
			{
				path,
				password
			};
			return (RsaKey)tpiafpag.dxjhsevk(6764775, null, null, array);
		}

		public static RsaKey Load(byte[] data, string password)
		{
			object[] array = new object[]
			{
				data,
				password
			};
			return (RsaKey)tpiafpag.dxjhsevk(6765323, null, null, array);
		}

		public static RsaKey Parse(string key)
		{
			object[] array = new object[]
			{
				key
			};
			return (RsaKey)tpiafpag.dxjhsevk(6763980, null, null, array);
		}

		private static RSACryptoServiceProvider CreateProvider(string key)
		{
			object[] array = new object[]
			{
				key
			};
			return (RSACryptoServiceProvider)tpiafpag.dxjhsevk(6763549, null, null, array);
		}

		private static RsaKey FromCertificate(X509Certificate2 certificate)
		{
			object[] array = new object[]
			{
				certificate
			};
			return (RsaKey)tpiafpag.dxjhsevk(6764228, null, null, array);
		}

		public RsaKey()
		{
		}

		public RsaKey(byte[] data)
		{
			// The bytes are wrapped in a MemoryStream, and Read starts from its position 0.
			this.Read(new BinaryReader(new MemoryStream(data)));
		}

		public RsaKey(string path)
		{
			// If the file cannot be opened, File.OpenRead throws before the try, so there is
			// nothing to dispose. Once the file is open, the finally block disposes the stream
			// even if Read throws.
			FileStream fileStream = File.OpenRead(path);
			try
			{
				this.Read(new BinaryReader(fileStream));
			}
			finally
			{
				if (fileStream != null)
				{
					((IDisposable)fileStream).Dispose();
				}
			}
		}

		public RsaKey(RSAParameters parameters)
		{
			// This constructor uses the same Import path that callers can invoke on a key built
			// with the parameterless constructor.
			this.Import(parameters);
		}

		public void Import(RSAParameters parameters)
		{
			object[] array = new object[]
			{
				parameters
			};
			tpiafpag.dxjhsevk(6762815, null, this, array);
		}

		public void Read(BinaryReader reader)
		{
			object[] array = new object[]
			{
				reader
			};
			tpiafpag.dxjhsevk(6761830, null, this, array);
		}

		public RSA CreateRsa()
		{
			return (RSA)tpiafpag.dxjhsevk(6769439, null, this, null);
		}
	}
}
