/*
 * Wraps an RSA key, public only or a full pair, in a Bouncy Castle parameter pair held in keyPair,
 * and offers SHA-1 signing and verification, PEM output, and conversion to and from .NET RSA
 * objects. Keys enter by generation, by a .NET RSA object, by a raw modulus and exponent, or by
 * importing DER bytes. Every import path replaces keyPair as a whole and recomputes keySize from
 * the modulus. The binary and XML write paths emit only the public key, and only while
 * exportEnabled is set; the matching read paths import it back as a public-only key.
 */
using System;

internal sealed class xcjfowbd : xcjfowcs, xcjfowca, xcjfowct, xcjfowbc, xcjfowcr
{
    private int keySize;

    /// <summary>
    /// Set only by the key-generating constructor. While false, the binary and XML writers emit
    /// nothing usable, so a later read leaves the key untouched.
    /// </summary>
    private bool exportEnabled;

    private xcjfowbd.utyeaxio keyPair;

    public bool rhggktdi
    {
        get
        {
            return true;
        }
    }

    public int rhggktdj
    {
        get
        {
            return this.keySize;
        }
    }

    public bool rhggktdh
    {
        get
        {
            return this.exportEnabled;
        }
        set
        {
            this.exportEnabled = value;
        }
    }

    /// <summary>
    /// True when a public key is held, which every non-null keyPair built here has.
    /// </summary>
    public bool rhggktdk
    {
        get
        {
            if (this.keyPair == null)
            {
                return false;
            }
            return this.keyPair.csrkdtms != null;
        }
    }

    /// <summary>
    /// True only when private parameters are present: a generated pair, an imported RSAPrivateKey,
    /// or a .NET RSA whose private part could be exported.
    /// </summary>
    public bool rhggktdl
    {
        get
        {
            if (this.keyPair == null)
            {
                return false;
            }
            return this.keyPair.csrkdtmt != null;
        }
    }

    /// <summary>
    /// Reading returns the private encoding when a private key exists, otherwise the public one.
    /// Writing accepts either form and turns any import failure into ArgumentException, so callers
    /// never see the Bouncy Castle parse error.
    /// </summary>
    public byte[] pxqjbuwx
    {
        get
        {
            return this.ExportKeyBlob();
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58763));
            }
            try
            {
                this.ImportKeyBlob(value);
            }
            catch (Exception)
            {
                throw new ArgumentException(xcjfowkc.mpsvpjxl("", 60405));
            }
        }
    }

    public System.Security.Cryptography.RSA pxqjbuwy
    {
        get
        {
            return this.vdybcwui();
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 61116));
            }
            this.vdybcwuh(value);
        }
    }

    /// <summary>
    /// Builds a public-only key. The first byte array becomes the modulus and the second the
    /// exponent, both read as unsigned big-endian magnitudes, so a leading 0x80 byte is not taken
    /// as negative.
    /// </summary>
    public static xcjfowbd vdybcwub(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58139));
        }
        xcjfowha keyBlob = new xcjfowha(data);
        return new xcjfowbd(new xcjfowbd.utyeaxio(new Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters(false, new Org.BouncyCastle.Math.BigInteger(1, keyBlob.dxbqqwyl), new Org.BouncyCastle.Math.BigInteger(1, keyBlob.dxbqqwym))));
    }

    public xcjfowbd(System.Security.Cryptography.RSA rsa)
    {
        this.vdybcwuh(rsa);
    }

    /// <summary>
    /// keySize keeps the requested size rather than measuring the generated modulus, and generated
    /// keys start with export enabled.
    /// </summary>
    public xcjfowbd(int size)
    {
        if (size < 0)
        {
            throw new ArgumentOutOfRangeException(xcjfowkc.mpsvpjxl("", 58650));
        }
        this.keySize = size;
        this.rhggktdh = true;
        Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator generator = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
        generator.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), size));
        this.keyPair = new xcjfowbd.utyeaxio(generator.GenerateKeyPair());
    }

    public xcjfowbd() : this(1024)
    {
    }

    internal xcjfowbd(xcjfowbd.utyeaxio keys)
    {
        if (keys == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 60745));
        }
        this.keyPair = keys;
        // Derives the size from the modulus bit length, so a key with a 2048-bit modulus reports
        // 2048.
        this.keySize = keys.vasevlah();
    }

    public string rhggktdm
    {
        get
        {
            return xcjfowkc.mpsvpjxl("", 58160);
        }
    }

    /// <summary>
    /// Produces a PKCS#1 v1.5 signature over the SHA-1 digest of data, and needs the private key.
    /// </summary>
    public byte[] ykahcmyb(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 61533));
        }
        if (this.keyPair == null || this.keyPair.csrkdtmt == null)
        {
            throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 62407));
        }
        Org.BouncyCastle.Crypto.Signers.RsaDigestSigner rsaDigestSigner = new Org.BouncyCastle.Crypto.Signers.RsaDigestSigner(new Org.BouncyCastle.Crypto.Digests.Sha1Digest());
        rsaDigestSigner.Init(true, this.keyPair.csrkdtmt);
        rsaDigestSigner.BlockUpdate(data, 0, data.Length);
        return rsaDigestSigner.GenerateSignature();
    }

    /// <summary>
    /// Needs only the public key. A signature that does not match returns false rather than
    /// throwing.
    /// </summary>
    public bool ykahcmyc(byte[] data, byte[] signature)
    {
        if (data == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 63343));
        }
        if (signature == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 59853));
        }
        if (this.keyPair == null || this.keyPair.csrkdtms == null)
        {
            throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 57805));
        }
        Org.BouncyCastle.Crypto.Signers.RsaDigestSigner rsaDigestSigner = new Org.BouncyCastle.Crypto.Signers.RsaDigestSigner(new Org.BouncyCastle.Crypto.Digests.Sha1Digest());
        rsaDigestSigner.Init(false, this.keyPair.csrkdtms);
        rsaDigestSigner.BlockUpdate(data, 0, data.Length);
        return rsaDigestSigner.VerifySignature(signature);
    }

    /// <summary>
    /// Any reader type other than XmlReader or BinaryReader is silently ignored.
    /// </summary>
    void xcjfowca.yebbmqfn(object reader)
    {
        if (reader is System.Xml.XmlReader)
        {
            this.ReadXml((System.Xml.XmlReader)reader);
            return;
        }
        if (reader is System.IO.BinaryReader)
        {
            this.ReadBinary((System.IO.BinaryReader)reader);
        }
    }

    private void ReadBinary(System.IO.BinaryReader reader)
    {
        // A length of zero is what WriteBinary emits when export is disabled, so the key is left
        // unchanged.
        int length = reader.ReadInt32();
        if (length <= 0)
        {
            return;
        }
        byte[] bytes = reader.ReadBytes(length);
        this.ImportPublicKey(bytes);
    }

    private void ReadXml(System.Xml.XmlReader reader)
    {
        // Scans to the end of the input, so when several matching elements appear, the last one
        // decides the key.
        while (reader.Read())
        {
            if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == xcjfowkc.mpsvpjxl("", 61648))
            {
                byte[] bytes = Convert.FromBase64String(reader.ReadElementContentAsString());
                this.ImportPublicKey(bytes);
            }
        }
    }

    void xcjfowca.yebbmqfo(object writer)
    {
        if (writer is System.Xml.XmlWriter)
        {
            this.WriteXml((System.Xml.XmlWriter)writer);
            return;
        }
        if (writer is System.IO.BinaryWriter)
        {
            this.WriteBinary((System.IO.BinaryWriter)writer);
        }
    }

    private void WriteBinary(System.IO.BinaryWriter writer)
    {
        if (this.rhggktdh)
        {
            // Writes the public key only: a length prefix, then the SubjectPublicKeyInfo DER
            // bytes.
            byte[] bytes = this.ExportKey(true);
            writer.Write(bytes.Length);
            writer.Write(bytes);
            return;
        }
        writer.Write(0);
    }

    private void WriteXml(System.Xml.XmlWriter writer)
    {
        if (this.rhggktdh)
        {
            byte[] inArray = this.ExportKey(true);
            writer.WriteElementString(xcjfowkc.mpsvpjxl("", 60141), System.Convert.ToBase64String(inArray));
        }
    }

    public void ykahcmyd(System.IO.Stream stream, bool publicOnly)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 59676));
        }
        // Disposing the StreamWriter also closes the caller's stream once the PEM has been
        // written.
        using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(stream))
        {
            this.WritePem(streamWriter, publicOnly);
        }
    }

    private void WritePem(System.IO.TextWriter writer, bool publicOnly)
    {
        Org.BouncyCastle.Utilities.IO.Pem.PemWriter pemWriter = new Org.BouncyCastle.Utilities.IO.Pem.PemWriter(writer);
        if (publicOnly)
        {
            pemWriter.WriteObject(new xcjfowdb(this.keyPair.csrkdtms));
            return;
        }
        pemWriter.WriteObject(new xcjfowdb(this.keyPair.csrkdtmt));
    }

    public void vdybcwuh(System.Security.Cryptography.RSA rsa)
    {
        if (rsa == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58145));
        }
        try
        {
            // GetRsaKeyPair needs the private parameters. When the RSA object holds only a public
            // key, or refuses to export, a CryptographicException is thrown and the public-only
            // path below is used instead.
            this.keyPair = new xcjfowbd.utyeaxio(Org.BouncyCastle.Security.DotNetUtilities.GetRsaKeyPair(rsa));
        }
        catch (System.Security.Cryptography.CryptographicException)
        {
            this.keyPair = new xcjfowbd.utyeaxio(Org.BouncyCastle.Security.DotNetUtilities.GetRsaPublicKey(rsa));
        }
        this.keySize = rsa.KeySize;
    }

    /// <summary>
    /// Prefers the private parameters, so the returned RSA can sign whenever this object can.
    /// </summary>
    public System.Security.Cryptography.RSA vdybcwui()
    {
        this.EnsureKeyLoaded();
        if (this.keyPair.csrkdtmt != null)
        {
            return Org.BouncyCastle.Security.DotNetUtilities.ToRSA(this.keyPair.csrkdtmt);
        }
        return Org.BouncyCastle.Security.DotNetUtilities.ToRSA(this.keyPair.csrkdtms);
    }

    /// <summary>
    /// Tries the private form first. A SubjectPublicKeyInfo is a two-element sequence, so it fails
    /// the nine-element check in ImportPrivateKey and falls through to the public import.
    /// </summary>
    private void ImportKeyBlob(byte[] data)
    {
        try
        {
            this.ImportPrivateKey(data);
        }
        catch (Exception)
        {
            this.ImportPublicKey(data);
        }
    }

    private void ImportPublicKey(byte[] data)
    {
        // Expects SubjectPublicKeyInfo DER, the form ExportKey(true) produces. A non-RSA key would
        // fail the cast.
        Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters rsaKeyParameters = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(data);
        this.keyPair = new xcjfowbd.utyeaxio(rsaKeyParameters);
        this.keySize = this.keyPair.vasevlah();
    }

    private void ImportPrivateKey(byte[] data)
    {
        Org.BouncyCastle.Asn1.Asn1Sequence asn1Sequence = (Org.BouncyCastle.Asn1.Asn1Sequence)Org.BouncyCastle.Asn1.Asn1Object.FromByteArray(data);
        // Nine elements match the RSAPrivateKey layout: version, modulus, public exponent, private
        // exponent, two primes, two CRT exponents and the coefficient.
        if (asn1Sequence.Count != 9)
        {
            throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 63431));
        }
        Org.BouncyCastle.Asn1.Pkcs.RsaPrivateKeyStructure rsaPrivateKeyStructure = new Org.BouncyCastle.Asn1.Pkcs.RsaPrivateKeyStructure(asn1Sequence);
        // The public half is rebuilt from the modulus and public exponent, so the imported pair
        // needs no separate public blob.
        Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters publicParameter = new Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters(false, rsaPrivateKeyStructure.Modulus, rsaPrivateKeyStructure.PublicExponent);
        Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters privateParameters = new Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters(rsaPrivateKeyStructure.Modulus, rsaPrivateKeyStructure.PublicExponent, rsaPrivateKeyStructure.PrivateExponent, rsaPrivateKeyStructure.Prime1, rsaPrivateKeyStructure.Prime2, rsaPrivateKeyStructure.Exponent1, rsaPrivateKeyStructure.Exponent2, rsaPrivateKeyStructure.Coefficient);
        this.keyPair = new xcjfowbd.utyeaxio(new Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair(publicParameter, privateParameters));
        this.keySize = this.keyPair.vasevlah();
    }

    /// <summary>
    /// Guards every export path. A pair without a public key is treated as no key at all.
    /// </summary>
    private void EnsureKeyLoaded()
    {
        if (this.keyPair == null || this.keyPair.csrkdtms == null)
        {
            throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 60590));
        }
    }

    private byte[] ExportKey(bool publicOnly)
    {
        this.EnsureKeyLoaded();
        if (publicOnly)
        {
            // Public export uses the X.509 SubjectPublicKeyInfo DER form, which ImportPublicKey
            // reads back.
            return Org.BouncyCastle.X509.SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(this.keyPair.csrkdtms).GetDerEncoded();
        }
        if (this.keyPair.csrkdtmt == null)
        {
            throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 57373));
        }
        // Only the inner private key structure from PrivateKeyInfo is encoded, not the PKCS#8
        // wrapper, which keeps it in the form ImportPrivateKey parses.
        return Org.BouncyCastle.Pkcs.PrivateKeyInfoFactory.CreatePrivateKeyInfo(this.keyPair.csrkdtmt).PrivateKey.GetEncoded();
    }

    private byte[] ExportKeyBlob()
    {
        this.EnsureKeyLoaded();
        if (this.keyPair.csrkdtmt == null)
        {
            return Org.BouncyCastle.X509.SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(this.keyPair.csrkdtms).GetDerEncoded();
        }
        return Org.BouncyCastle.Pkcs.PrivateKeyInfoFactory.CreatePrivateKeyInfo(this.keyPair.csrkdtmt).PrivateKey.GetEncoded();
    }

    /// <summary>
    /// Holds the public parameters and, when known, the private CRT parameters. Each import
    /// replaces the whole holder rather than editing its fields.
    /// </summary>
    internal sealed class utyeaxio
    {
        public Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters csrkdtms;

        public Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters csrkdtmt;

        public utyeaxio(Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair pair)
        {
            this.csrkdtms = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)pair.Public;
            // The cast requires the private half to carry CRT parameters, which Bouncy Castle RSA
            // generation and the .NET conversion supply.
            this.csrkdtmt = (Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)pair.Private;
        }

        public utyeaxio(Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters publicKey)
        {
            this.csrkdtms = publicKey;
        }

        /// <summary>
        /// Reads the modulus bit length, taking it from the private parameters when present. Both
        /// halves share one modulus, so the result is the same either way.
        /// </summary>
        public int vasevlah()
        {
            Org.BouncyCastle.Math.BigInteger bigInteger = null;
            if (this.csrkdtmt != null)
            {
                bigInteger = this.csrkdtmt.Modulus;
            }
            else
            {
                if (this.csrkdtms != null)
                {
                    bigInteger = this.csrkdtms.Modulus;
                }
            }
            return bigInteger.BitLength;
        }
    }
}
