using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class RsaPrivateKeyBlob
{
	/// <summary>
	/// Cached encoded form of the key; it is set to null whenever SetParameters or Read replaces
	/// the key fields, so an old encoding never outlives a key change.
	/// </summary>
	private byte[] encodedBlob;

	private byte[] exponent;

	private byte[] modulus;

	private byte[] p;

	private byte[] q;

	private byte[] dp;

	private byte[] dq;

	private byte[] inverseQ;

	private byte[] d;

	/// <summary>
	/// Any failure in FromKeyContainer, such as a missing container, is rethrown as an
	/// InvalidOperationException with the cause kept as the inner exception. A null name still
	/// returns null.
	/// </summary>
	public static RsaPrivateKeyBlob LoadFromKeyContainer(string containerName)
	{
		try
		{
			return FromKeyContainer(containerName);
		}
		catch (Exception innerException)
		{
			throw new InvalidOperationException(yujlvgfv.wlwbpyjg("Couldn't load private key", 62911), innerException);
		}
	}

	public static RsaPrivateKeyBlob FromFile(string path, string password)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		// Any non-null password, even an empty one, makes the file load as a password-protected
		// certificate instead of a raw key blob. The Exportable flag lets FromCertificate export
		// the private parameters.
		if (password != null)
		{
			return FromCertificate(new X509Certificate2(path, password, X509KeyStorageFlags.Exportable));
		}
		return new RsaPrivateKeyBlob(path);
	}

	public static RsaPrivateKeyBlob FromBytes(byte[] data, string password)
	{
		if (data == null || data.Length == 0)
		{
			return null;
		}
		if (password != null)
		{
			return FromCertificate(new X509Certificate2(data, password, X509KeyStorageFlags.Exportable));
		}
		return new RsaPrivateKeyBlob(data);
	}

	/// <summary>
	/// The key is exported as a CryptoAPI private key blob, then parsed again by Read through the
	/// byte-array constructor.
	/// </summary>
	public static RsaPrivateKeyBlob FromKeyContainer(string containerName)
	{
		if (containerName == null)
		{
			return null;
		}
		return new RsaPrivateKeyBlob(OpenKeyContainer(containerName).ExportCspBlob(includePrivateParameters: true));
	}

	private static RSACryptoServiceProvider OpenKeyContainer(string containerName)
	{
		// UseExistingKey means this does not create a new key when the named container is absent.
		// UseMachineKeyStore looks in the machine key store rather than the user's store.
		return new RSACryptoServiceProvider(new CspParameters(1)
		{
			Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore,
			KeyContainerName = containerName,
			KeyNumber = 2
		});
	}

	private static RsaPrivateKeyBlob FromCertificate(X509Certificate2 certificate)
	{
		RSA rsaPrivateKey = certificate.GetRSAPrivateKey();
		if (rsaPrivateKey == null)
		{
			throw new ArgumentException(yujlvgfv.wlwbpyjg("Certificate doesn't have compatible private key", 61396), yujlvgfv.wlwbpyjg("cert", 58363));
		}
		return new RsaPrivateKeyBlob(rsaPrivateKey.ExportParameters(includePrivateParameters: true));
	}

	public RsaPrivateKeyBlob()
	{
	}

	/// <summary>
	/// The reader is not checked for leftover bytes, so data after the last field is ignored.
	/// </summary>
	public RsaPrivateKeyBlob(byte[] data)
	{
		Read(new BinaryReader(new MemoryStream(data)));
	}

	public RsaPrivateKeyBlob(string path)
	{
		FileStream fileStream = File.OpenRead(path);
		try
		{
			Read(new BinaryReader(fileStream));
		}
		finally
		{
			if (fileStream != null)
			{
				((IDisposable)fileStream).Dispose();
			}
		}
	}

	public RsaPrivateKeyBlob(RSAParameters parameters)
	{
		SetParameters(parameters);
	}

	public void SetParameters(RSAParameters parameters)
	{
		// The arrays are stored as references, so later changes to the caller's RSAParameters
		// arrays also change this key.
		encodedBlob = null;
		exponent = parameters.Exponent;
		modulus = parameters.Modulus;
		p = parameters.P;
		q = parameters.Q;
		dp = parameters.DP;
		dq = parameters.DQ;
		inverseQ = parameters.InverseQ;
		d = parameters.D;
	}

	/// <summary>
	/// Fields are read in the CryptoAPI private key blob order: header checks, bit length,
	/// exponent, then the key numbers. A failure partway through leaves the fields read so far
	/// already overwritten.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			encodedBlob = null;
			if (reader.ReadByte() != 7)
			{
				throw new InvalidOperationException(yujlvgfv.wlwbpyjg("Unknown PUBLICKEYSTRUC", 59830));
			}
			if (reader.ReadByte() != 2)
			{
				throw new InvalidOperationException(yujlvgfv.wlwbpyjg("Unknown implementation", 59150));
			}
			// This 16-bit header field is read only to move past it.
			reader.ReadUInt16();
			uint keyAlg = reader.ReadUInt32();
			if (keyAlg != 9216u && keyAlg != 41984u)
			{
				throw new InvalidOperationException(yujlvgfv.wlwbpyjg("Header validation failed", 60319));
			}
			if (reader.ReadUInt32() != 843141970u)
			{
				throw new InvalidOperationException(yujlvgfv.wlwbpyjg("RSA1 in header validation failed", 58158));
			}
			uint bitLength = reader.ReadUInt32();
			exponent = yujlvfvi.pvusfnin(reader, 4);
			// For a 2048-bit key, byteLength is 256 and halfByteLength is 128. The modulus and d
			// take 256 bytes each, and p, q, dp, dq and inverseQ take 128 bytes each.
			int byteLength = (int)(bitLength / 8u);
			int halfByteLength = (int)(bitLength / 16u);
			modulus = yujlvfvi.pvusfnin(reader, byteLength);
			p = yujlvfvi.pvusfnin(reader, halfByteLength);
			q = yujlvfvi.pvusfnin(reader, halfByteLength);
			dp = yujlvfvi.pvusfnin(reader, halfByteLength);
			dq = yujlvfvi.pvusfnin(reader, halfByteLength);
			inverseQ = yujlvfvi.pvusfnin(reader, halfByteLength);
			d = yujlvfvi.pvusfnin(reader, byteLength);
		}
		catch (IOException inner)
		{
			throw new InvalidOperationException(yujlvgfv.wlwbpyjg("Invalid RSAREFBLOB", 63035), inner);
		}
	}

	public RSA CreateRsa()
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
		// Each call builds a new provider that the caller owns and must dispose. If the import
		// fails, the provider is disposed before the exception is rethrown.
		RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
		try
		{
			rsaCryptoServiceProvider.ImportParameters(parameters);
			return rsaCryptoServiceProvider;
		}
		catch
		{
			((IDisposable)rsaCryptoServiceProvider).Dispose();
			throw;
		}
	}
}
