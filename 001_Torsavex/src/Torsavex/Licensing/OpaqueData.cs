/*
 * Holds nine byte arrays of key and payload material, filled from raw bytes, a file or RSA
 * parameters. The byte-array and file constructors both go through LoadFromBinary with a
 * BinaryReader, and the RSAParameters constructor goes through LoadRSAParameters. The static
 * factories, loaders and ImportPrivateKey pass their arguments to VirtualMethodDispatcher.
 */
using System;
using System.IO;
namespace Torsavex.Licensing
{
	internal sealed class OpaqueData
	{
		public static OpaqueData Decrypt(string text)
		{
			// Any failure inside FromBase64String, whatever its type, is rethrown as
			// InvalidOperationException with the original kept as InnerException.
			try
			{
				return OpaqueData.FromBase64String(text);
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException(StringTable.GetString(24000), ex);
			}
		}
		public static OpaqueData Decrypt(string text, string privateKey)
		{
			object[] args = new object[]
			{
				text,
				privateKey
			};
			return (OpaqueData)VirtualMethodDispatcher.Invoke(8370107, null, null, args);
		}
		public static OpaqueData DecryptNoThrow(byte[] raw, string privateKey)
		{
			object[] args = new object[]
			{
				raw,
				privateKey
			};
			return (OpaqueData)VirtualMethodDispatcher.Invoke(8370648, null, null, args);
		}
		public static OpaqueData FromBase64String(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (OpaqueData)VirtualMethodDispatcher.Invoke(8370842, null, null, args);
		}
		private static System.Security.Cryptography.RSACryptoServiceProvider LoadPrivateKey(string privateKey)
		{
			object[] args = new object[]
			{
				privateKey
			};
			return (System.Security.Cryptography.RSACryptoServiceProvider)VirtualMethodDispatcher.Invoke(8371255, null, null, args);
		}
		private static OpaqueData FromCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
		{
			object[] args = new object[]
			{
				certificate
			};
			return (OpaqueData)VirtualMethodDispatcher.Invoke(8371609, null, null, args);
		}
		/// <summary>
		/// Leaves every field null.
		/// </summary>
		public OpaqueData()
		{
		}
		public OpaqueData(byte[] rawData)
		{
			// The MemoryStream wraps rawData directly, so a null array makes MemoryStream throw
			// ArgumentNullException before any loading starts.
			this.LoadFromBinary(new BinaryReader(new MemoryStream(rawData)));
		}
		public OpaqueData(string fileName)
		{
			// The file stream is disposed as soon as LoadFromBinary returns, so all reading has to
			// finish inside that call.
			using (FileStream fileStream = File.OpenRead(fileName))
			{
				this.LoadFromBinary(new BinaryReader(fileStream));
			}
		}
		public OpaqueData(System.Security.Cryptography.RSAParameters parameters)
		{
			this.LoadRSAParameters(parameters);
		}
		/// <summary>
		/// This method is public, so an existing instance can be reloaded from new parameters after
		/// construction.
		/// </summary>
		public void LoadRSAParameters(System.Security.Cryptography.RSAParameters parameters)
		{
			object[] args = new object[]
			{
				parameters
			};
			VirtualMethodDispatcher.Invoke(8372206, null, this, args);
		}
		public void LoadFromBinary(BinaryReader reader)
		{
			object[] args = new object[]
			{
				reader
			};
			VirtualMethodDispatcher.Invoke(8364854, null, this, args);
		}
		public System.Security.Cryptography.RSA ImportPrivateKey()
		{
			return (System.Security.Cryptography.RSA)VirtualMethodDispatcher.Invoke(8365558, null, this, null);
		}
		private byte[] iv;
		private byte[] key;
		private byte[] signature;
		private byte[] data;
		private byte[] modulus;
		private byte[] exponent;
		private byte[] privateExponent;
		private byte[] primeP;
		private byte[] primeQ;
	}
}
