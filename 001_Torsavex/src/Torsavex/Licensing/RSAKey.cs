/*
 * Holds the parts of an RSA key as byte arrays, taken from a binary key blob (base64 text, bytes
 * or a file), from a password-protected certificate with a private key, or from RSAParameters.
 * Pull copies these parts into a new RSACryptoServiceProvider and wraps any failure in
 * CryptographicException.
 */
#define UNSAFE

#region Using Directives

using Torsavex.Licensing;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Net.Http;

#endregion

namespace Torsavex.Licensing
{
	internal sealed class RSAKey
	{
		private byte[] m_mod;
		private byte[] m_exp;

		private byte[] m_p;

		private byte[] m_q;

		private byte[] m_dp;

		private byte[] m_dq;

		private byte[] m_inv;

		private byte[] m_d;

		private byte[] m_keyBlob;

		/// <summary>
		/// Decodes base64 and parses the blob, and any failure, such as bad base64, surfaces as
		/// InvalidOperationException with the cause as the inner exception.
		/// </summary>
		public static RSAKey FromBase64String(string blob)
		{
			try
			{
				return FromCompressedString(blob);
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException(StringResources.InvalidLicensePublicKey, ex);
			}
		}

		/// <summary>
		/// Exportable lets FromCertificate export the private parameters; without it,
		/// ExportParameters(true) fails.
		/// </summary>
		public static RSAKey FromFile(string name, string password)
		{
			return FromCertificate(new X509Certificate2(name, password, X509KeyStorageFlags.Exportable));
		}

		public static RSAKey FromBlob(byte[] blob, string password)
		{
			return FromCertificate(new X509Certificate2(blob, password, X509KeyStorageFlags.Exportable));
		}

		public static RSAKey FromCompressedString(string value)
		{
			return new RSAKey(Convert.FromBase64String(value));
		}

		private static RSACryptoServiceProvider GetRSACryptoServiceProviderFromCertificate(string file)
		{
			X509Certificate2 x509Certificate = new X509Certificate2(File.ReadAllBytes(file));
			return (RSACryptoServiceProvider)x509Certificate.PrivateKey;
		}

		/// <summary>
		/// Requires a private key held as an RSACryptoServiceProvider, because any other key type
		/// fails the cast.
		/// </summary>
		private static RSAKey FromCertificate(X509Certificate2 cert)
		{
			if (!cert.HasPrivateKey)
			{
				throw new InvalidOperationException();
			}
			return new RSAKey(((RSACryptoServiceProvider)cert.PrivateKey).ExportParameters(true));
		}

		public RSAKey()
		{
		}

		public RSAKey(byte[] data)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
			{
				Read(reader);
			}
		}

		public RSAKey(string file)
		{
			using (FileStream reader = File.OpenRead(file))
			{
				Read(new BinaryReader(reader));
			}
		}

		public RSAKey(RSAParameters parameters)
		{
			SaveRSAParameters(parameters);
		}

		/// <summary>
		/// Stores the caller's arrays by reference, so later changes to those arrays show up in
		/// this key.
		/// </summary>
		public void SaveRSAParameters(RSAParameters parameters)
		{
			m_mod = parameters.Modulus;
			m_exp = parameters.Exponent;
			m_p = parameters.P;
			m_q = parameters.Q;
			m_dp = parameters.DP;
			m_dq = parameters.DQ;
			m_inv = parameters.InverseQ;
			m_d = parameters.D;
		}

		/// <summary>
		/// Fields are set only when the header byte is 6 or 7 and the 32-bit value after a skipped
		/// 16-bit one matches the fixed marker; otherwise nothing changes and no error is raised.
		/// </summary>
		public void Read(BinaryReader reader)
		{
			var header = reader.ReadByte();
			if (header == 6 || header == 7)
			{
				reader.ReadUInt16();
				if (reader.ReadUInt32() == 843141970)
				{
					reader.ReadUInt32();
					// The exponent is one byte placed in a 4-byte array and reversed, so byte 1
					// becomes {0, 0, 1, 0}.
					m_exp = new byte[] { byte.MinValue, reader.ReadByte(), byte.MinValue, byte.MinValue };
					Array.Reverse(m_exp);
					// Each part is a length byte n followed by n * 128 bytes, reversed so the last
					// byte read comes first; n = 2 reads 256 bytes, and a stream that ends early
					// yields a shorter array.
					m_mod = reader.ReadBytes(reader.ReadByte() * 128);
					Array.Reverse(m_mod);
					m_p = reader.ReadBytes(reader.ReadByte() * 128);
					Array.Reverse(m_p);
					m_q = reader.ReadBytes(reader.ReadByte() * 128);
					Array.Reverse(m_q);
					m_dp = reader.ReadBytes(reader.ReadByte() * 128);
					Array.Reverse(m_dp);
					m_dq = reader.ReadBytes(reader.ReadByte() * 128);
					Array.Reverse(m_dq);
					m_inv = reader.ReadBytes(reader.ReadByte() * 128);
					Array.Reverse(m_inv);
					m_d = reader.ReadBytes(reader.ReadByte() * 128);
					Array.Reverse(m_d);
				}
			}
		}

		/// <summary>
		/// Clones every array so the returned provider shares no buffer with this key, and a null
		/// Modulus or Exponent makes the import fail; the caller owns the returned provider.
		/// </summary>
		public RSA Pull()
		{
			RSAParameters rSAParameters = default(RSAParameters);
			rSAParameters.Modulus = ((m_mod == null) ? null : ((byte[])m_mod.Clone()));
			rSAParameters.Exponent = ((m_exp == null) ? null : ((byte[])m_exp.Clone()));
			rSAParameters.P = ((m_p == null) ? null : ((byte[])m_p.Clone()));
			rSAParameters.Q = ((m_q == null) ? null : ((byte[])m_q.Clone()));
			rSAParameters.DP = ((m_dp == null) ? null : ((byte[])m_dp.Clone()));
			rSAParameters.DQ = ((m_dq == null) ? null : ((byte[])m_dq.Clone()));
			rSAParameters.InverseQ = ((m_inv == null) ? null : ((byte[])m_inv.Clone()));
			rSAParameters.D = ((m_d == null) ? null : ((byte[])m_d.Clone()));
			RSAParameters parameters = rSAParameters;
			try
			{
				RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider();
				rSACryptoServiceProvider.ImportParameters(parameters);
				return rSACryptoServiceProvider;
			}
			catch (Exception innerException)
			{
				throw new CryptographicException(StringResources.InvalidLicensePublicKey, innerException);
			}
		}
	}
}
