/*
 * Loads an RSA private key into eight byte-array fields and rebuilds an RSA object from them. The
 * key can come from a certificate file or byte array opened with a password, from a machine key
 * container, or from a raw key blob. Each factory path that returns a key ends in ReadFrom parsing
 * a blob, because the password and container paths first export their key as a blob.
 * ToRsaAlgorithm relies on a successful parse.
 */
using System;

using System.IO;

using System.Security.Cryptography;

using System.Security.Cryptography.X509Certificates;



internal sealed class RsaKeyBlob

{

    /// <summary>
    /// A null or empty container name selects the certificate file, so the result can be null when
    /// the file name is also empty. Any failure from either path is wrapped in
    /// InvalidOperationException.
    /// </summary>
    public static RsaKeyBlob LoadFromSource(string keyContainerName, string certificateFileName, string password)

    {

        try

        {

            if (string.IsNullOrEmpty(keyContainerName))

            {

                return FromCertificateFile(certificateFileName, password);

            }



            return FromKeyContainer(keyContainerName);

        }

        catch (Exception ex)

        {

            throw new InvalidOperationException(StringTable3.GetString(2700), ex);

        }

    }



    public static RsaKeyBlob FromCertificateFile(string fileName, string password)
    {
        if (string.IsNullOrEmpty(fileName))

        {
            return null;
        }

        // Any non-null password, even an empty one, opens the file as a password-protected
        // certificate. Exportable is needed so that ExportCspBlob(true) can include the private
        // parameters. A null password instead reads the file as a raw key blob.
        if (password != null)
        {
            X509Certificate2 cert = new X509Certificate2(fileName, password, X509KeyStorageFlags.Exportable);

            RSACryptoServiceProvider rsa = cert.PrivateKey as RSACryptoServiceProvider;

            if (rsa == null)

            {
                throw new ArgumentException(StringTable3.GetString(2797), StringTable3.GetString(2804));

            }



            return new RsaKeyBlob(rsa.ExportCspBlob(true));

        }



        return new RsaKeyBlob(fileName);

    }



    public static RsaKeyBlob FromCertificateBytes(byte[] key, string password)

    {
        if (key == null || key.Length == 0)

        {

            return null;

        }



        // This splits the same way as FromCertificateFile, but on bytes. With a password, the
        // certificate's key is exported to a blob and parsed again; without one, the bytes are
        // parsed directly.
        if (password != null)

        {

            X509Certificate2 cert = new X509Certificate2(key, password, X509KeyStorageFlags.Exportable);

            RSACryptoServiceProvider rsa = cert.PrivateKey as RSACryptoServiceProvider;

            if (rsa == null)

            {

                throw new ArgumentException(StringTable3.GetString(2765), StringTable3.GetString(2772));

            }



            return new RsaKeyBlob(rsa.ExportCspBlob(true));

        }



        return new RsaKeyBlob(key);

    }



    public static RsaKeyBlob FromKeyContainer(string containerName)
    {
        // Only null returns null here; an empty name still goes on to the container lookup.
        if (containerName == null)

        {

            return null;
        }



        return new RsaKeyBlob(LoadKeyContainer(containerName).ExportCspBlob(true));

    }



    private static RSACryptoServiceProvider LoadKeyContainer(string containerName)

    {

        // UseExistingKey makes this fail, rather than create a new key, when the named container
        // does not exist in the machine store.
        return new RSACryptoServiceProvider(new CspParameters(1)

        {

            Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore,

            KeyContainerName = containerName,

            KeyNumber = 2

        });

    }



    /// <summary>
    /// Leaves every key field null until ReadFrom is called.
    /// </summary>
    public RsaKeyBlob()

    {

    }



    public RsaKeyBlob(byte[] certAsBytes)

    {

        ReadFrom(new BinaryReader(new MemoryStream(certAsBytes)));

    }



    public RsaKeyBlob(string keyPairFileName)
    {

        using (var fs = File.OpenRead(keyPairFileName))
        {

            ReadFrom(new BinaryReader(fs));

        }

    }



    public void ReadFrom(BinaryReader s)

    {

        try

        {
            // The header checks run in stream order: two single bytes, two discarded bytes, the
            // algorithm id, then a four-byte magic value. Any mismatch stops parsing before key
            // data is read.
            for (; s.ReadByte() != 0x07;) throw new InvalidOperationException(StringTable3.GetString(2605));
            for (; s.ReadByte() != 0x02;) throw new InvalidOperationException(StringTable3.GetString(2575));

            s.ReadUInt16();

            // 0x2400 is CALG_RSA_SIGN and 0xA400 is CALG_RSA_KEYX, so signature and exchange keys
            // are both accepted.
            uint keyAlg = s.ReadUInt32();
            if (keyAlg != 0x2400 && keyAlg != 0xA400) throw new InvalidOperationException(StringTable3.GetString(2591));

            if (s.ReadUInt32() != 0x32415352) throw new InvalidOperationException(StringTable3.GetString(2576));



            // keysize is in bits. For 1024, bitLen is 128 bytes and halfLen is 64, so the reader
            // consumes 4 + 128 + 5×64 + 128 = 580 bytes after the header.
            uint keysize = s.ReadUInt32();

            exponent = DataHelpers.ReadReversedBytes(s, 4);

            int bitLen = (int)(keysize / 8);

            int halfLen = (int)(keysize / 16);

            modulus = DataHelpers.ReadReversedBytes(s, bitLen);

            p = DataHelpers.ReadReversedBytes(s, halfLen);

            q = DataHelpers.ReadReversedBytes(s, halfLen);

            dp = DataHelpers.ReadReversedBytes(s, halfLen);

            dq = DataHelpers.ReadReversedBytes(s, halfLen);

            inverseQ = DataHelpers.ReadReversedBytes(s, halfLen);

            // The blob's field order is fixed, and reading the fields out of order would assign
            // bytes to the wrong component.
            d = DataHelpers.ReadReversedBytes(s, bitLen);
        }

        catch (IOException ex)
        {
            // A truncated blob raises EndOfStreamException, which is an IOException, so it is
            // wrapped here. Other exceptions pass through unchanged.
            throw new InvalidOperationException(StringTable3.GetString(2687), ex);
        }
    }



    public RSA ToRsaAlgorithm()
    {
        var rsaParameters = new RSAParameters();

        rsaParameters.Exponent = exponent;

        rsaParameters.Modulus = modulus;

        rsaParameters.P = p;

        rsaParameters.Q = q;

        rsaParameters.DP = dp;

        rsaParameters.DQ = dq;

        rsaParameters.InverseQ = inverseQ;

        rsaParameters.D = d;



        // The caller owns the returned object and must dispose it. If the import fails, the object
        // is disposed here before the exception is rethrown.
        RSA rsa = RSA.Create();

        try
        {
            rsa.ImportParameters(rsaParameters);

            return rsa;
        }

        catch
        {
            ((IDisposable)rsa).Dispose();
            throw;
        }
    }



    /// <summary>
    /// These fields are filled only by ReadFrom, in the same order as the blob.
    /// </summary>
    private byte[] exponent;

    private byte[] modulus;

    private byte[] p;

    private byte[] q;

    private byte[] dp;

    private byte[] dq;

    private byte[] inverseQ;

    private byte[] d;

}
