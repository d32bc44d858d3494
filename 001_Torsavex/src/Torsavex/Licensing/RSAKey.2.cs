using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Torsavex.Licensing
{
	internal sealed class RsaKey
	{
		private byte[] _Blob;
		private byte[] _D;
		private byte[] _DP;
		private byte[] _DQ;
		private byte[] _Exponent;
		private byte[] _InverseQ;
		private byte[] _Modulus;
		private byte[] _P;
		private byte[] _Q;

		/// <summary>
		/// Creates a new <see cref="RsaKey"/> object based off of a .pfx file.
		/// </summary>
		/// <param name="filePath">The file path to the .pfx file.</param>
		/// <returns>A new <see cref="RsaKey"/> object based off the certificate key.</returns>
		public static RsaKey CreateFromPfxPrivateKey(string filePath)
		{
			// Every failure, including a missing .key file, is wrapped in
			// InvalidOperationException with the original exception as the inner one.
			try { return CreateFromKeyFile(filePath); }
			catch(Exception ex) { throw new InvalidOperationException(Strings.NotValid, ex); }
		}

		/// <summary>
		/// Creates a new <see cref="RsaKey"/> object based off of a .pfx file and a password.
		/// </summary>
		/// <param name="filePath">The file path to the .pfx file.</param>
		/// <param name="password">The password of the .pfx file.</param>
		/// <returns>A new <see cref="RsaKey"/> object based off the certificate key.</returns>
		public static RsaKey CreateFromPfxPrivateKey(string filePath, string password)
		{
			return CreateFromPfxPrivateKey(File.ReadAllBytes(filePath), password);
		}

		/// <summary>
		/// Creates a new <see cref="RsaKey"/> object based off a byte array of the .pfx file.
		/// </summary>
		/// <param name="pfxBytes">An byte array of the .pfx file.</param>
		/// <param name="password">The password of the .pfx file.</param>
		/// <returns>A new <see cref="RsaKey"/> object based off the certificate key.</returns>
		public static RsaKey CreateFromPfxPrivateKey(byte[] pfxBytes, string password)
		{
			return CreateFromCert(new X509Certificate2(pfxBytes, password));
		}

		/// <summary>
		/// Creates a new <see cref="RsaKey"/> object from a <see cref="X509Certificate2"/> instance.
		/// </summary>
		/// <param name="signingCheckCert">The certificate holding the private key.</param>
		/// <returns>A new <see cref="RsaKey"/> object based off the certificate key.</returns>
		private static RsaKey CreateFromCert(X509Certificate2 signingCheckCert)
		{
			RsaKey rsaKey = new RsaKey();
			// Throws NullReferenceException if the certificate has no RSA private key;
			// ExportParameters(true) also requires the key to be exportable.
			using(var rsa = signingCheckCert.GetRSAPrivateKey())
				rsaKey.RSAParameters(rsa.ExportParameters(true));
			return rsaKey;
		}

		public static RsaKey CreateFromKeyFile(string filePath)
		{
			// The path must contain ".pfx" (any case); otherwise LastIndexOf gives -1 and Remove
			// throws. "a/b.PFX" becomes "a/b.key".
			string rsaPrivateKey = filePath.Remove(filePath.LastIndexOf(".pfx", StringComparison.OrdinalIgnoreCase)) + ".key";

			// A null resolver stops external entities and DTDs from being fetched while the key
			// file is loaded.
			var doc = new XmlDocument { XmlResolver = null };

			// Opening with the share flags lets other processes keep writing or deleting the file
			// while it is read.
			using (var fs = new FileStream(rsaPrivateKey, FileMode.Open, FileAccess.Read, FileShare.Delete | FileShare.Read | FileShare.Write))
			{
				doc.Load(fs);
			}

			// The root must be RSAKeyValue; FromXmlString then needs private fields for
			// ExportParameters(true) to succeed.
			if (doc.DocumentElement.Name != "RSAKeyValue")
				throw new InvalidOperationException("RSAKeyValue xml not found.");

			using (var csp = CreateProviderFromXml(doc.OuterXml))
				return new RsaKey(csp.ExportParameters(true));
		}

		/// <summary>
		/// Creates an RSA provider from a standard XmlDsig RSA key.
		/// </summary>
		/// <param name="xml">The RSAKeyValue xml.</param>
		private static RSACryptoServiceProvider CreateProviderFromXml(string xml)
		{
			var csp = new RSACryptoServiceProvider();
			csp.FromXmlString(xml);
			return csp;
		}

		public RsaKey() { }

		public RsaKey(byte[] keyBlob)
		{
			using(var reader = new BinaryReader(new MemoryStream(keyBlob)))
				RSAParameters(reader);
		}

		public RsaKey(string filePath)
		{
			// Reads the entire file as a CSP key blob.
			using(var fs = File.OpenRead(filePath))
				RSAParameters(new BinaryReader(fs));
		}

		public RsaKey(RSAParameters rsaParameters)
		{
			RSAParameters(rsaParameters);
		}

		public RSA GetPublicKey()
		{
			var csp = new RSACryptoServiceProvider();
			// Only the modulus and exponent are copied, so the returned provider never holds the
			// private key; the caller owns and disposes it.
			csp.ImportParameters(new RSAParameters { Modulus = _Modulus, Exponent = _Exponent });
			return csp;
		}

		public void RSAParameters(RSAParameters rsaParameters)
		{
			_Modulus = rsaParameters.Modulus;
			_Exponent = rsaParameters.Exponent;
			_D = rsaParameters.D;
			_DP = rsaParameters.DP;
			_DQ = rsaParameters.DQ;
			_InverseQ = rsaParameters.InverseQ;
			_P = rsaParameters.P;
			_Q = rsaParameters.Q;
		}

		public void RSAParameters(BinaryReader reader)
		{
			// Consumes the rest of the stream; an invalid blob makes ImportCspBlob throw
			// CryptographicException.
			_Blob = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));

			using(var csp = new RSACryptoServiceProvider())
			{
				csp.ImportCspBlob(_Blob);
				// A public-only blob exports without private parts, which leaves D, P, Q and the
				// CRT fields null.
				RSAParameters(csp.ExportParameters(!csp.PublicOnly));
			}
		}
	}
}
