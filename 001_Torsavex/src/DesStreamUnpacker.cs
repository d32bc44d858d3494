/*
 * Turns a packed input stream into a readable MemoryStream. Unpack reads a masked header that says
 * whether the payload is DES-encrypted, compressed or both, and that carries a signature. It then
 * copies the rest of the input through an optional decryptor and either Inflater.InflateTo or a
 * plain copy. When the header carries no key, the DES key is taken from the running assembly's
 * public key, ParseKey turns that same key blob into RSA parameters, and VerifySignature checks a
 * SHA-1 signature over the unpacked bytes.
 */
using System;
using System.IO;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

[System.Reflection.Obfuscation(Feature = "dead code", Exclude = true, StripAfterObfuscation = false)]
internal sealed class DesStreamUnpacker
{
    #region Fields

    /// <summary>
    /// Four-byte markers that ParseKey expects at offset 20 of a 160-byte public key and at offset
    /// 8 of any other key blob.
    /// </summary>
    private static byte[] PublicKeyMagic;
    private static byte[] PrivateKeyMagic;


    #endregion

    #region Construction

    static DesStreamUnpacker()
    {
        PublicKeyMagic = new byte[4];
        PublicKeyMagic[0] = 82;
        PublicKeyMagic[1] = 83;
        PublicKeyMagic[2] = 65;
        PublicKeyMagic[3] = 49;
        PrivateKeyMagic = new byte[4];
        PrivateKeyMagic[0] = 82;
        PrivateKeyMagic[1] = 83;
        PrivateKeyMagic[2] = 65;
        PrivateKeyMagic[3] = 50;
    }

    #endregion

    #region Methods

    public static MemoryStream Unpack(Stream ms)
    {
        Assembly assembly;
        BinaryReader br = new BinaryReader(ms);

        using (DESCryptoServiceProvider obj = new DESCryptoServiceProvider())
        {
            RSACryptoServiceProvider rsa = null;

            // The header is a UInt16 length, then that many masked feature bytes, then a 4-byte
            // XOR mask, and the payload follows directly after it.
            int featuresLength = br.ReadUInt16();
            byte[] features = new byte[featuresLength];
            br.Read(features, 0, featuresLength);

            byte[] mask = new byte[4];
            br.Read(mask, 0, 4);

            // The mask repeats every four bytes, so feature byte 5 is XORed with mask[1].
            for (int i = 0; i < featuresLength; i++)
            {
                features[i] ^= mask[i % 4];
            }

            BinaryReader feedb = new BinaryReader(new MemoryStream(features, false));
            // The leading string is read only to move past it.
            feedb.ReadString();
            bool encrypted = feedb.ReadBoolean();
            bool compressed = feedb.ReadBoolean();
            int signatureLength = feedb.ReadInt32();
            byte[] signature = new byte[signatureLength];
            feedb.Read(signature, 0, signatureLength);
            bool keyIncluded = feedb.ReadBoolean();
            int keyLength = feedb.ReadByte();
            byte[] key = new byte[keyLength];

            // rsa is set only in this branch, so the signature is checked only when the key is not
            // carried in the header.
            if (!keyIncluded)
            {
                assembly = Assembly.GetExecutingAssembly();
                byte[] publicKey = assembly.GetName().GetPublicKey();
                // ParseKey reads a public key only at this length, so the length is enforced
                // before the key is copied or parsed.
                if (publicKey == null || publicKey.Length != 160)
                {
                    throw new InvalidOperationException();
                }

                // Key bytes start at offset 12 of the public key, so a keyLength above 148
                // overruns publicKey and makes BlockCopy throw.
                Buffer.BlockCopy(publicKey, 12, key, 0, keyLength);
                key[5] |= 128;
                rsa = new RSACryptoServiceProvider();
                rsa.ImportParameters(ParseKey(publicKey));
            }

            if (encrypted)
            {
                if (keyIncluded)
                {
                    // An included key sits in the feature block just before the IV length.
                    feedb.Read(key, 0, keyLength);
                }

                int ivLength = feedb.ReadByte();
                byte[] initializationVector = new byte[ivLength];
                feedb.Read(initializationVector, 0, ivLength);
                obj.IV = initializationVector;
                // DES takes only an 8-byte key and IV, so other lengths from the header make these
                // setters throw.
                obj.Key = key;
            }

            MemoryStream retVal = new MemoryStream();

            if (encrypted)
            {
                // The decryptor reads from wherever br stopped, which is just after the mask.
                using (CryptoStream cs = new CryptoStream(br.BaseStream, obj.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    if (compressed)
                    {
                        Inflater.InflateTo(cs, retVal);
                    }
                    else
                    {
                        CopyStream(cs, retVal);
                    }
                }
            }
            else
            {
                if (compressed)
                {
                    Inflater.InflateTo(br.BaseStream, retVal);
                }
                else
                {
                    CopyStream(br.BaseStream, retVal);
                }
            }

            if (rsa != null)
            {
                // The stream is rewound so the hash covers the whole output and not just the bytes
                // after the last write.
                retVal.Position = 0;
                if (!VerifySignature(rsa, retVal, signature))
                    throw new InvalidOperationException();
            }

            retVal.Position = 0;

            return retVal;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the range runs past data, and Array.Reverse in
    /// ParseKey then throws on that null.
    /// </summary>
    private static byte[] SubArray(byte[] data, int i, int length)
    {
        if ((data != null) && ((i + length) <= data.Length))
        {
            byte[] buf = new byte[length];
            Array.Copy(data, i, buf, 0, length);
            return buf;
        }
        return null;
    }

    private static void CopyStream(Stream inStream, Stream outStream)
    {
        byte[] buffer = new byte[4096];
        int bytesRead;
        while ((bytesRead = inStream.Read(buffer, 0, buffer.Length)) > 0)
        {
            outStream.Write(buffer, 0, bytesRead);
        }
    }

    /// <summary>
    /// Reads little-endian fields and reverses each one into the big-endian order that
    /// RSAParameters uses, returning empty parameters if the magic does not match.
    /// </summary>
    private static RSAParameters ParseKey(byte[] publicKeyInfo)
    {
        bool isPublicKey = publicKeyInfo.Length == 160;

        if (isPublicKey && !CompareBytes(publicKeyInfo, PublicKeyMagic, 20))
        {
            return new RSAParameters();
        }

        if (!isPublicKey && !CompareBytes(publicKeyInfo, PrivateKeyMagic, 8))
        {
            return new RSAParameters();
        }

        RSAParameters publicParams = new RSAParameters();

        // skip past the header, the magic and the bit length
        int pos = isPublicKey ? 20 : 8;
        int length = 0;
        // For a public key, pos goes from 20 to 28, so the exponent is bytes 28–31 and the modulus
        // is bytes 32–159, which exactly fills the 160 bytes.
        pos += 8;

        publicParams.Exponent = SubArray(publicKeyInfo, pos, length = 4);
        Array.Reverse(publicParams.Exponent);

        publicParams.Modulus = SubArray(publicKeyInfo, pos += length, length = 128);
        Array.Reverse(publicParams.Modulus);

        if (isPublicKey)
        {
            return publicParams;
        }

        // In a private blob the modulus starts at 20, so resetting length to 128 puts P at 148,
        // then Q at 212, DP at 276, DQ at 340, InverseQ at 404, and D at 468–595.
        length = 128;

        publicParams.P = SubArray(publicKeyInfo, pos += length, length = 64);
        Array.Reverse(publicParams.P);

        publicParams.Q = SubArray(publicKeyInfo, pos += length, length);
        Array.Reverse(publicParams.Q);

        publicParams.DP = SubArray(publicKeyInfo, pos += length, length);
        Array.Reverse(publicParams.DP);

        publicParams.DQ = SubArray(publicKeyInfo, pos += length, length);
        Array.Reverse(publicParams.DQ);

        publicParams.InverseQ = SubArray(publicKeyInfo, pos += length, length);
        Array.Reverse(publicParams.InverseQ);

        publicParams.D = SubArray(publicKeyInfo, pos += length, length = 128);
        Array.Reverse(publicParams.D);

        return publicParams;
    }

    /// <summary>
    /// Tests whether array2 appears in array1 at offset start, and throws if array1 is shorter than
    /// start plus array2.Length.
    /// </summary>
    private static bool CompareBytes(byte[] array1, byte[] array2, int start)
    {
        for (int i = 0; i < array2.Length; ++i)
        {
            if (array1[i + start] != array2[i])
            {
                return false;
            }
        }

        return true;
    }

    private static bool VerifySignature(RSACryptoServiceProvider rsa, Stream input, byte[] signature)
    {
        SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
        byte[] hash = hash = sha1.ComputeHash(input);

        // The RSA provider wants the hash algorithm OID. Snag this from the CryptoConfig class.
        string oidName = new string('S', 1);
        oidName += 'H';
        oidName += 'A';
        oidName += '1';

        // VerifyHash returns false rather than throwing when the signature does not match the
        // SHA-1 hash, and Unpack turns that false into an exception.
        return rsa.VerifyHash(hash, CryptoConfig.MapNameToOID(oidName), signature);
    }

    #endregion
}
