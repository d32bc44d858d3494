/*
 * Signs data and checks signatures using fixed key parameters, Base32 text for keys, and integer
 * conversion to and from digit strings. KeyParameters521 builds its seed, curve, domain parameters
 * and expected first signature component once, in its constructor. LicenseSigner creates, saves
 * and loads key pairs as Base32 strings. It signs with a FixedRandom that replays the parameter
 * seed, checks that the first signature component equals the stored value, and returns only the
 * second. Both verifiers rebuild the first component from the parameters, so a signature is the
 * second component's bytes alone.
 */
using System;
using System.IO;
using System.Text;
using Torsavex.Licensing;

/// <summary>
/// A constant parameter set: every property returns a field filled by the constructor, and the key
/// size is always KeySize521bit.
/// </summary>
internal sealed class KeyParameters521 : efcrdlzr
{
    private byte[] seed;

    private efcrdmfm curve;

    private efcrdmhx domainParameters;

    private string fixedSignatureR;

    public ECDsaKeySize opjymikl
    {
        get
        {
            return ECDsaKeySize.KeySize521bit;
        }
    }

    public byte[] opjymikm
    {
        get
        {
            return seed;
        }
    }

    public efcrdmfm opjymikn
    {
        get
        {
            return curve;
        }
    }

    public efcrdmhx opjymiko
    {
        get
        {
            return domainParameters;
        }
    }

    public string opjymikp
    {
        get
        {
            return fixedSignatureR;
        }
    }

    public KeyParameters521()
    {
        // The seed is built from a decoded string and the number 16, and it is the only source of
        // random bytes that Sign gives the signer.
        seed = efcrdmer.rdcpqjag(new efcrdmfk(efcrdmng.cwdobbgf("私會喪籆葼", 60667), 16));
        // This is Base32 text. Sign compares the first signature component against it, and both
        // verify methods decode it back into that component.
        fixedSignatureR = efcrdmng.cwdobbgf("宮嘩᫲欺㑒㪵", 60263);
        efcrdmmc curveInfo = efcrdmms.dxabjubs(efcrdmng.cwdobbgf("廣慸೭씞ꨨ", 60246));
        curve = curveInfo.cldrqwhc;
        // The domain parameters combine four fields of the looked-up curve info, including the
        // curve that is also stored on its own.
        domainParameters = new efcrdmhx(curveInfo.cldrqwhc, curveInfo.cldrqwhd, curveInfo.cldrqwhe, curveInfo.cldrqwhf);
    }
}
internal sealed class LicenseSignatureVerifier
{
    /// <summary>
    /// Unlike Verify, this selects the parameters from the decoded public key bytes themselves, so
    /// it needs no LicenseSigner instance. The signature argument holds only the second component.
    /// </summary>
    public bool VerifySignature(string publicKey, byte[] data, byte[] signature)
    {
        Base32Encoding base32Encoding = new Base32Encoding();
        byte[] publicKeyBytes = base32Encoding.Decode(publicKey);
        efcrdlzr keyParameters = efcrdlzs.swndmheg(publicKeyBytes);
        efcrdmib publicKeyParameters = new efcrdmib(keyParameters.opjymikn.fvibjidt(publicKeyBytes), keyParameters.opjymiko);
        efcrdmhl signer = new efcrdmhl();
        signer.gbvcwhfo(false, publicKeyParameters);
        efcrdmiw digest = new efcrdmiw();
        digest.xbyhyfcg(data, 0, data.Length);
        // The digest is written into a 20-byte buffer, the same size Sign uses, so both sides
        // compare equal hashes.
        byte[] hash = new byte[20];
        digest.xbyhyfch(hash, 0);
        return signer.gbvcwhfq(hash, new efcrdmfk(base32Encoding.Decode(keyParameters.opjymikp)), new efcrdmfk(signature));
    }
}
internal sealed class LicenseSigner
{
    private efcrdmgn random;

    private efcrdlzr keyParameters;

    public efcrdlzr KeyParameters
    {
        get
        {
            return keyParameters;
        }
    }

    /// <summary>
    /// These parameters are replaced whenever LoadKeyPair runs.
    /// </summary>
    public LicenseSigner(efcrdlzr parameters)
    {
        random = new efcrdmgn();
        keyParameters = parameters;
    }

    /// <summary>
    /// Layout: Int16 key size, then an Int32 length and the public key bytes (nwoiiqhr), then
    /// optionally an Int32 length and the private key bytes. For example, a 10-byte public key with
    /// no private key gives 2+4+10 = 16 bytes.
    /// </summary>
    public byte[] SaveKeyPair(efcrdlzz keyPair)
    {
        MemoryStream memoryStream = new MemoryStream();
        using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
        {
            binaryWriter.Write((short)keyParameters.opjymikl);
            Base32Encoding base32Encoding = new Base32Encoding();
            byte[] array = base32Encoding.Decode(keyPair.nwoiiqhr);
            binaryWriter.Write(array.Length);
            binaryWriter.Write(array);
            if (!string.IsNullOrEmpty(keyPair.nwoiiqhs))
            {
                byte[] array2 = base32Encoding.Decode(keyPair.nwoiiqhs);
                binaryWriter.Write(array2.Length);
                binaryWriter.Write(array2);
            }
        }
        // MemoryStream.ToArray still works after the writer's disposal has closed the stream.
        return memoryStream.ToArray();
    }

    public efcrdlzz LoadKeyPair(byte[] data)
    {
        int num;
        byte[] array;
        Base32Encoding base32Encoding;
        int num2;
        byte[] array2;
        using MemoryStream memoryStream = new MemoryStream(data);
        using BinaryReader binaryReader = new BinaryReader(memoryStream);
        ECDsaKeySize keySize = (ECDsaKeySize)binaryReader.ReadInt16();
        // Loading switches this signer to the parameters for the stored key size, so later Sign
        // and Verify calls use them.
        keyParameters = efcrdlzs.swndmhef(keySize);
        num = binaryReader.ReadInt32();
        array = new byte[num];
        binaryReader.Read(array, 0, num);
        base32Encoding = new Base32Encoding();
        efcrdlzz result;
        result = default(efcrdlzz);
        result.nwoiiqhr = base32Encoding.Encode(array);
        // The private part is read only when bytes remain after the public key, mirroring the
        // optional write in SaveKeyPair.
        if (memoryStream.Position < data.Length)
        {
            num2 = binaryReader.ReadInt32();
            array2 = new byte[num2];
            binaryReader.Read(array2, 0, num2);
            result.nwoiiqhs = base32Encoding.Encode(array2);
        }

        return result;
    }

    /// <summary>
    /// GenerateKeyPair maps the efcrdmib half to nwoiiqhr and the efcrdmia half to nwoiiqhs,
    /// matching how Verify and Sign rebuild those types.
    /// </summary>
    public efcrdlzz GenerateKeyPair()
    {
        efcrdmiq generator = new efcrdmiq();
        efcrdmhy p = new efcrdmhy(keyParameters.opjymiko, random);
        generator.lgietkjw(p);
        efcrdmgs keyPair = generator.lgietkjx();
        efcrdlzz result;
        result = default(efcrdlzz);
        Base32Encoding base32Encoding = new Base32Encoding();
        result.nwoiiqhs = base32Encoding.Encode(((efcrdmia)keyPair.bnnstrod).hpyxnlad.jhuucxzv());
        result.nwoiiqhr = base32Encoding.Encode(((efcrdmib)keyPair.bnnstroc).bnwiajfw.oboytvth());
        return result;
    }

    public byte[] Sign(string privateKey, byte[] data)
    {
        if (privateKey == null)
        {
            throw new ArgumentNullException(efcrdmng.cwdobbgf("傱僙偵傷僭儍傯偔傱傛傹傶儙偔偦傷儇債僟", 63148));
        }
        if (privateKey.Length == 0)
        {
            throw new ArgumentException(efcrdmng.cwdobbgf("傱僙偵傷僭儍傯偔傱傛傹傶儙偔偦傷儇債僟", 63148));
        }
        Base32Encoding base32Encoding = new Base32Encoding();
        efcrdmia privateKeyParameters = new efcrdmia(new efcrdmfk(base32Encoding.Decode(privateKey)), keyParameters.opjymiko);
        // Because the signer draws its random bytes only from the seed, the check below expects a
        // first component that matches the stored text.
        efcrdmgn fixedRandom = FixedRandom.Create(new byte[][] { keyParameters.opjymikm });
        efcrdmie signingParameters = new efcrdmie(privateKeyParameters, fixedRandom);
        efcrdmhl signer = new efcrdmhl();
        signer.gbvcwhfo(true, signingParameters);
        efcrdmiw digest = new efcrdmiw();
        digest.xbyhyfcg(data, 0, data.Length);
        byte[] hash = new byte[20];
        digest.xbyhyfch(hash, 0);
        efcrdmfk[] signature = signer.gbvcwhfp(hash);
        // Only the second component is returned. The first is not transmitted, so any mismatch
        // would make every signature fail verification.
        if (base32Encoding.Encode(signature[0].jhuucxzv()) != keyParameters.opjymikp)
        {
            throw new InvalidOperationException(efcrdmng.cwdobbgf("怾ົ嚸屌好媟拑样挊怎遖戦巕梁子屢头䆺兀䅏叆㯾䳐呅姤䞼嵤去於䰑呼ⳤ冥寑捳碳填徶幟", 61651));
        }
        return signature[1].jhuucxzv();
    }

    /// <summary>
    /// Uses this instance's current parameters, whether they came from the constructor or from
    /// LoadKeyPair. Argument checks throw before any decoding.
    /// </summary>
    public bool Verify(string publicKey, byte[] data, byte[] signature)
    {
        if (publicKey == null)
        {
            throw new ArgumentNullException(efcrdmng.cwdobbgf("怴宩慭帮介尸媴嵹搲懩怹媭怴宩慭帮介尸媴嵹搲懩受徧縵", 58719));
        }
        if (publicKey.Length == 0)
        {
            throw new ArgumentException(efcrdmng.cwdobbgf("怴宩慭帮介尸媴嵹搲懩怹媭怴宩慭帮介尸媴嵹搲懩受徧縵", 58719));
        }
        if (data == null)
        {
            throw new ArgumentNullException(efcrdmng.cwdobbgf("桮摯私岞挀尨屸慥挀尨嶻栯搿怮媪媾徟昣爩堽昣嵖䭣", 60239));
        }
        if (signature == null)
        {
            throw new ArgumentNullException(efcrdmng.cwdobbgf("帰嫳渵憟奀尺屸昣尩尶徢憣嶸弨嶪䀭爼䁻屾䰺䫿傫憁匸坶奒", 61305));
        }
        Base32Encoding base32Encoding = new Base32Encoding();
        efcrdmib publicKeyParameters = new efcrdmib(keyParameters.opjymikn.fvibjidt(base32Encoding.Decode(publicKey)), keyParameters.opjymiko);
        efcrdmhl signer = new efcrdmhl();
        signer.gbvcwhfo(false, publicKeyParameters);
        efcrdmiw digest = new efcrdmiw();
        digest.xbyhyfcg(data, 0, data.Length);
        byte[] array = new byte[20];
        digest.xbyhyfch(array, 0);
        return signer.gbvcwhfq(array, new efcrdmfk(base32Encoding.Decode(keyParameters.opjymikp)), new efcrdmfk(signature));
    }
}
/// <summary>
/// Replays the concatenated parts in order with no wraparound. For example, parts of 3 and 2 bytes
/// give a 5-byte buffer, and after NextBytes fills 4 bytes, a request for 2 more makes Array.Copy
/// throw.
/// </summary>
internal sealed class FixedRandom : efcrdmgn
{
    private byte[] buffer;

    private int position;

    private FixedRandom(byte[] bytes)
    {
        buffer = bytes;
    }

    public static FixedRandom Create(params byte[][] parts)
    {
        int index = 0;
        MemoryStream memoryStream = new MemoryStream();
        while (index != parts.Length)
        {
            try
            {
                byte[] array = parts[index];
                memoryStream.Write(array, 0, array.Length);
            }
            catch (IOException)
            {
                throw new ArgumentException(efcrdmng.cwdobbgf("朿幹帕斁愁歈朿ⱨ⶿⥿愓巰怟", 63055));
            }
            index++;
        }
        return new FixedRandom(memoryStream.ToArray());
    }

    public override void NextBytes(byte[] bytes)
    {
        Array.Copy(buffer, position, bytes, 0, bytes.Length);
        position += bytes.Length;
    }

    public override void NextBytes(byte[] bytes, int offset, int count)
    {
        Array.Copy(buffer, position, bytes, offset, count);
        position += count;
    }
}
internal static class BaseNEncoding
{
    /// <summary>
    /// The int is cast to ulong, so a negative value is sign-extended. For example, -1 encodes as
    /// 2^64-1.
    /// </summary>
    public static string EncodeInt32(int value, string digits)
    {
        return EncodeUInt64((ulong)value, digits);
    }

    /// <summary>
    /// The digits string's length is the radix, and the character at index i stands for value i.
    /// Digits are produced least significant first and inserted at the front. For example, 10 with
    /// "01" traces 0, 10, 010, 1010. A value of zero yields digits[0].
    /// </summary>
    public static string EncodeUInt64(ulong value, string digits)
    {
        ulong radix = (ulong)digits.Length;
        StringBuilder stringBuilder = new StringBuilder();
        do
        {
            ulong digit = value % radix;
            stringBuilder.Insert(0, digits[(int)digit].ToString());
            value = (value - digit) / radix;
        }
        while (value > 0L);
        return stringBuilder.ToString();
    }

    public static bool TryDecodeInt32(string text, string digits, out int value)
    {
        value = 0;
        if (TryDecodeUInt64(text, digits, out ulong parsed))
        {
            // The unchecked cast keeps the low 32 bits, so 2^64-1 decodes back to -1,
            // round-tripping EncodeInt32.
            value = (int)parsed;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the most significant digit first and multiplies and accumulates. It returns false on a
    /// character not in digits or on overflow. Empty text returns true with 0, and a repeated digit
    /// character takes its first index.
    /// </summary>
    public static bool TryDecodeUInt64(string text, string digits, out ulong value)
    {
        ulong radix = (ulong)digits.Length;
        value = 0uL;
        for (int i = 0; i < text.Length; i++)
        {
            int digit = digits.IndexOf(text[i]);
            if (digit < 0)
            {
                return false;
            }
            try
            {
                value = checked(value * radix);
                value = checked(value + (uint)digit);
            }
            catch (OverflowException)
            {
                return false;
            }
        }
        return true;
    }
}
