/*
 * Loads an RSA key pair from a machine key container, from a CSP private-key blob in a file or
 * byte array, or from a password-protected certificate, and keeps each component as its own byte
 * array. Every loading path ends either in Read, which checks the blob header and then reads the
 * components in stream order, or in SetParameters, which copies them from RSAParameters. Both
 * clear cachedBlob. CreateRsa rebuilds a new provider from the stored arrays.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class StrongNameKeyPair
{
    /// <summary>
    /// Read and SetParameters set this to null each time the key material is replaced.
    /// </summary>
    private byte[] cachedBlob;

    private byte[] exponent;

    private byte[] modulus;

    private byte[] p;

    private byte[] q;

    private byte[] dp;

    private byte[] dq;

    private byte[] inverseQ;

    private byte[] d;

    public static StrongNameKeyPair FromKeyContainer(string containerName)
    {
        // Any failure, including an unknown container, is rethrown as InvalidOperationException
        // with the original as its inner exception. A null name still returns null.
        try
        {
            return StrongNameKeyPair.LoadFromContainer(containerName);
        }
        catch (Exception innerException)
        {
            throw new InvalidOperationException(kqvrbtji.mlcgwrkg("\0\0\0\b\0", 60557), innerException);
        }
    }

    public static StrongNameKeyPair FromFile(string path, string password)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // A non-null password, even an empty one, selects the certificate path. Exportable is
        // required so that the private parameters can be exported later. A null password reads the
        // file as a raw blob.
        if (password != null)
        {
            return StrongNameKeyPair.FromCertificate(new X509Certificate2(path, password, X509KeyStorageFlags.Exportable));
        }

        return new StrongNameKeyPair(path);
    }

    public static StrongNameKeyPair FromBytes(byte[] data, string password)
    {
        // Dispatches the same way as FromFile, on in-memory data.
        if (data == null || data.Length == 0)
        {
            return null;
        }

        if (password != null)
        {
            return StrongNameKeyPair.FromCertificate(new X509Certificate2(data, password, X509KeyStorageFlags.Exportable));
        }

        return new StrongNameKeyPair(data);
    }

    public static StrongNameKeyPair LoadFromContainer(string containerName)
    {
        if (containerName == null)
        {
            return null;
        }

        // ExportCspBlob(true) includes the private components, giving the layout that Read parses.
        return new StrongNameKeyPair(StrongNameKeyPair.OpenKeyContainer(containerName).ExportCspBlob(true));
    }

    private static RSACryptoServiceProvider OpenKeyContainer(string containerName)
    {
        var parameters = new CspParameters(1);
        // With UseExistingKey, the provider fails instead of creating a new container when the
        // name is unknown. The container is looked up in the machine store.
        parameters.Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore;
        parameters.KeyContainerName = containerName;
        parameters.KeyNumber = 2;

        return new RSACryptoServiceProvider(parameters);
    }

    private static StrongNameKeyPair FromCertificate(X509Certificate2 certificate)
    {
        var rsaprivateKey = certificate.GetRSAPrivateKey();
        // A certificate with no RSA private key is rejected here with an ArgumentException.
        if (rsaprivateKey == null)
        {
            throw new ArgumentException(kqvrbtji.mlcgwrkg("\0\0\0\n\0", 61357), kqvrbtji.mlcgwrkg("\0\0\0\0\0", 58873));
        }

        return new StrongNameKeyPair(rsaprivateKey.ExportParameters(true));
    }

    public StrongNameKeyPair()
    {
    }

    public StrongNameKeyPair(byte[] blob)
    {
        Read(new BinaryReader(new MemoryStream(blob)));
    }

    public StrongNameKeyPair(string path)
    {
        FileStream fileStream = File.OpenRead(path);
        try
        {
            Read(new BinaryReader(fileStream));
        }
        finally
        {
            // The file stream is disposed even when Read throws.
            if (fileStream != null)
            {
                ((IDisposable)fileStream).Dispose();
            }
        }
    }

    public StrongNameKeyPair(RSAParameters parameters)
    {
        SetParameters(parameters);
    }

    public void SetParameters(RSAParameters parameters)
    {
        cachedBlob = null;
        exponent = parameters.Exponent;
        modulus = parameters.Modulus;
        p = parameters.P;
        q = parameters.Q;
        dp = parameters.DP;
        dq = parameters.DQ;
        inverseQ = parameters.InverseQ;
        d = parameters.D;
    }

    public void Read(BinaryReader reader)
    {
        try
        {
            cachedBlob = null;
            // The header is checked in stream order: type byte, version byte, two discarded bytes,
            // key algorithm (either of two accepted values), then magic. The first mismatch throws
            // before any key field changes.
            if (reader.ReadByte() != 7)
            {
                throw new InvalidOperationException(kqvrbtji.mlcgwrkg("\0\0\0\f\0", 58028));
            }

            if (reader.ReadByte() != 2)
            {
                throw new InvalidOperationException(kqvrbtji.mlcgwrkg("\0\0\0\t\0", 61992));
            }

            reader.ReadUInt16();
            uint keyAlg = reader.ReadUInt32();
            if (keyAlg != 9216u && keyAlg != 41984u)
            {
                throw new InvalidOperationException(kqvrbtji.mlcgwrkg("\0\0\0\0\0", 57813));
            }

            if (reader.ReadUInt32() != 843141970u)
            {
                throw new InvalidOperationException(kqvrbtji.mlcgwrkg("\0\0\0\0\0", 60214));
            }

            // The value is the key size in bits. The modulus and d take num/8 bytes, the primes
            // and CRT values num/16 bytes, and the exponent always 4 bytes. For example, a
            // 2048-bit key gives 256 and 128 bytes.
            uint num = reader.ReadUInt32();
            exponent = kqvrbsyr.pklvcjry(reader, 4);
            int num2 = (int)(num / 8u);
            int num3 = (int)(num / 16u);
            // Fields are assigned as they are read, so a blob cut short midway leaves the fields
            // already read replaced.
            modulus = kqvrbsyr.pklvcjry(reader, num2);
            p = kqvrbsyr.pklvcjry(reader, num3);
            q = kqvrbsyr.pklvcjry(reader, num3);
            dp = kqvrbsyr.pklvcjry(reader, num3);
            dq = kqvrbsyr.pklvcjry(reader, num3);
            inverseQ = kqvrbsyr.pklvcjry(reader, num3);
            d = kqvrbsyr.pklvcjry(reader, num2);
        }
        catch (IOException innerException)
        {
            // A truncated stream surfaces from BinaryReader as EndOfStreamException, which is an
            // IOException, and is rewrapped here.
            throw new InvalidOperationException(kqvrbtji.mlcgwrkg("\0\0\0\0\0", 60245), innerException);
        }
    }

    public RSA CreateRsa()
    {
        // Each call builds a new provider, and the caller owns it and must dispose it.
        RSAParameters parameters = default(RSAParameters);
        parameters.Q = q;
        parameters.DP = dp;
        parameters.P = p;
        parameters.D = d;
        parameters.InverseQ = inverseQ;
        parameters.Modulus = modulus;
        parameters.Exponent = exponent;
        parameters.DQ = dq;
        RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider();
        RSA result;
        try
        {
            // If the components are rejected, the provider is disposed before the exception
            // propagates.
            rsacryptoServiceProvider.ImportParameters(parameters);
            result = rsacryptoServiceProvider;
        }
        catch
        {
            ((IDisposable)rsacryptoServiceProvider).Dispose();
            throw;
        }
        return result;
    }
}
