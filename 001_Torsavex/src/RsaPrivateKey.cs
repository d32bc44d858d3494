/*
 * Builds an RSA private key from one of three sources (a key container, a password-protected
 * certificate, or a raw key blob) and holds its components as byte arrays. Container and blob
 * input both go through ReadCspBlob, while certificates go through ImportParameters. ToRsa then
 * turns the stored components into a usable RSA object.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class RsaPrivateKey
{
	private byte[] cachedKey;
	private byte[] exponent;
	private byte[] modulus;
	private byte[] p;
	private byte[] q;
	private byte[] dp;
	private byte[] dq;
	private byte[] inverseQ;
	private byte[] d;

	/// <summary>
	/// Any failure, including a missing container, is rethrown as InvalidOperationException with
	/// the original as inner exception; a null name still yields null.
	/// </summary>
	public static RsaPrivateKey FromKeyContainer(string containerName)
	{
		try
		{
			return LoadFromKeyContainer(containerName);
		}
		catch (Exception ex)
		{
			Exception innerException = ex;
			throw new InvalidOperationException(wohvumdg.wwilrnpc("", 63712), innerException);
		}
	}

	/// <summary>
	/// A null password means the file is read as a raw key blob; any non-null password, even empty,
	/// loads it as a certificate file.
	/// </summary>
	public static RsaPrivateKey FromFile(string path, string password)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		if (password != null)
		{
			return FromCertificate(new X509Certificate2(path, password, X509KeyStorageFlags.Exportable));
		}
		return new RsaPrivateKey(path);
	}

	public static RsaPrivateKey FromBytes(byte[] data, string password)
	{
		if (data == null || data.Length == 0)
		{
			return null;
		}
		if (password != null)
		{
			return FromCertificate(new X509Certificate2(data, password, X509KeyStorageFlags.Exportable));
		}
		return new RsaPrivateKey(data);
	}

	public static RsaPrivateKey LoadFromKeyContainer(string containerName)
	{
		if (containerName == null)
		{
			return null;
		}
		return new RsaPrivateKey(OpenKeyContainer(containerName).ExportCspBlob(includePrivateParameters: true));
	}

	/// <summary>
	/// UseExistingKey makes a missing container throw instead of silently creating a new key, and
	/// the machine store is searched rather than the user's.
	/// </summary>
	private static RSACryptoServiceProvider OpenKeyContainer(string containerName)
	{
		return new RSACryptoServiceProvider(new CspParameters(1)
		{
			Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore,
			KeyContainerName = containerName,
			KeyNumber = 2
		});
	}

	private static RsaPrivateKey FromCertificate(X509Certificate2 certificate)
	{
		// A certificate without an RSA private key is rejected with ArgumentException.
		RSA rSAPrivateKey = certificate.GetRSAPrivateKey();
		if (rSAPrivateKey == null)
		{
			throw new ArgumentException(wohvumdg.wwilrnpc("", 63015), wohvumdg.wwilrnpc("", 63298));
		}
		return new RsaPrivateKey(rSAPrivateKey.ExportParameters(includePrivateParameters: true));
	}

	public RsaPrivateKey()
	{
	}

	public RsaPrivateKey(byte[] blob)
	{
		ReadCspBlob(new BinaryReader(new MemoryStream(blob)));
	}

	public RsaPrivateKey(string path)
	{
		using (FileStream fileStream = File.OpenRead(path))
		{
			ReadCspBlob(new BinaryReader(fileStream));
		}
	}

	public RsaPrivateKey(RSAParameters parameters)
	{
		ImportParameters(parameters);
	}

	public void ImportParameters(RSAParameters parameters)
	{
		// Cleared whenever key material is replaced, so nothing cached from an earlier key
		// survives.
		cachedKey = null;
		exponent = parameters.Exponent;
		modulus = parameters.Modulus;
		p = parameters.P;
		q = parameters.Q;
		dp = parameters.DP;
		dq = parameters.DQ;
		inverseQ = parameters.InverseQ;
		d = parameters.D;
	}

	public void ReadCspBlob(BinaryReader reader)
	{
		try
		{
			cachedKey = null;
			// Each header field is checked in stream order; any mismatch aborts before key bytes
			// are read, leaving earlier fields unchanged.
			if (reader.ReadByte() != 7)
			{
				throw new InvalidOperationException(wohvumdg.wwilrnpc("", 58533));
			}
			if (reader.ReadByte() != 2)
			{
				throw new InvalidOperationException(wohvumdg.wwilrnpc("", 61438));
			}
			reader.ReadUInt16();
			uint keyAlg = reader.ReadUInt32();
			if (keyAlg != 9216 && keyAlg != 41984)
			{
				throw new InvalidOperationException(wohvumdg.wwilrnpc("", 61888));
			}
			if (reader.ReadUInt32() != 843141970)
			{
				throw new InvalidOperationException(wohvumdg.wwilrnpc("", 60635));
			}
			// The sizes come from this value: 2048 gives 256 bytes for the modulus and private
			// exponent and 128 bytes for each prime-sized component.
			uint num = reader.ReadUInt32();
			exponent = wohvulss.rmjbtvth(reader, 4);
			int num2 = (int)(num / 8);
			int num3 = (int)(num / 16);
			modulus = wohvulss.rmjbtvth(reader, num2);
			p = wohvulss.rmjbtvth(reader, num3);
			q = wohvulss.rmjbtvth(reader, num3);
			dp = wohvulss.rmjbtvth(reader, num3);
			dq = wohvulss.rmjbtvth(reader, num3);
			inverseQ = wohvulss.rmjbtvth(reader, num3);
			d = wohvulss.rmjbtvth(reader, num2);
		}
		catch (IOException ex)
		{
			IOException innerException = ex;
			throw new InvalidOperationException(wohvumdg.wwilrnpc("", 62763), innerException);
		}
	}

	public RSA ToRsa()
	{
		RSAParameters parameters = default(RSAParameters);
		parameters.Exponent = exponent;
		parameters.Modulus = modulus;
		parameters.P = p;
		parameters.Q = q;
		parameters.DP = dp;
		parameters.DQ = dq;
		parameters.InverseQ = inverseQ;
		parameters.D = d;
		// The caller owns and must dispose the returned provider; it is disposed here only when
		// the import fails.
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
		try
		{
			rsa.ImportParameters(parameters);
			return rsa;
		}
		catch
		{
			rsa.Dispose();
			throw;
		}
	}
}
