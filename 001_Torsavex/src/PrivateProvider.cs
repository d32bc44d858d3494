/*
 * Maps a requested ECDSA key size, or the byte length of a public key, to one of the ECDsa
 * classes, each of which builds a fixed public key, curve name, curve and domain parameters in its
 * constructor. GetKeyPair selects by enum value, while GetSystemKey and GetSystemKeyEx select by
 * length alone, each using its own table of length ranges, and throw ArgumentException for lengths
 * that fall in no range. The classes expose the values built at construction through read-only
 * IECDsaKey properties, so each factory call yields a new, fully set-up instance.
 */
using System;
using Torsavex.Licensing;

internal static class ProviderFactory {
    /// <summary>
    /// Each enum value maps to exactly one class. A value outside the five cases, such as an
    /// arbitrary integer cast to ECDsaKeySize, throws ArgumentException.
    /// </summary>
    public static IECDsaKey GetKeyPair(ECDsaKeySize keySize) {
        switch (keySize) {
            case ECDsaKeySize.KeySize112bit:
                return new ECDsa112();
            case ECDsaKeySize.KeySize192bit:
                return new ECDsa192();
            case ECDsaKeySize.KeySize256bit:
                return new ECDsa256();
            case ECDsaKeySize.KeySize384bit:
                return new ECDsa384();
            case ECDsaKeySize.KeySize521bit:
                return new ECDsa521();
            default:
                throw new ArgumentException("Unrecognized key size.");
        } // switch
    } // GetKeyPair

    /// <summary>
    /// Only pubKey.Length is examined, never the bytes themselves, and a null array throws on that
    /// read. Ranges are tried from smallest to largest: for example, a 65-byte key lands in 64..65
    /// and yields ECDsa256, while a 30-byte key matches no range and throws with the length in the
    /// message.
    /// </summary>
    public static IECDsaKey GetSystemKey(byte[] pubKey) {
        int blength = pubKey.Length;
        if ((blength >= 28) && (blength <= 29)) {
            return new ECDsa112();
        } // if

        if ((blength >= 48) && (blength <= 49)) {
            return new ECDsa192();
        } // if

        if ((blength >= 64) && (blength <= 65)) {
            return new ECDsa256();
        } // if

        if ((blength >= 96) && (blength <= 97)) {
            return new ECDsa384();
        } // if

        if ((blength >= 130) && (blength <= 133)) {
            return new ECDsa521();
        } // if

        throw new ArgumentException(String.Format("Invalid public key length '{0}'.", blength));
    }

    /// <summary>
    /// Uses a second, shorter set of ranges, so the same length can pick a different class than
    /// GetSystemKey does. A 65-byte key falls in 65..66 here and yields ECDsa521, and 48 bytes
    /// yields ECDsa384 here but ECDsa192 there. Lengths between ranges, such as 15 or 26, throw
    /// ArgumentException.
    /// </summary>
    public static IECDsaKey GetSystemKeyEx(byte[] pubKey) {
        int blength = pubKey.Length;
        if ((blength >= 12) && (blength <= 14)) {
            return new ECDsa112();
        } // if

        if ((blength >= 23) && (blength <= 25)) {
            return new ECDsa192();
        } // if

        if ((blength >= 32) && (blength <= 33)) {
            return new ECDsa256();
        } // if

        if ((blength >= 48) && (blength <= 49)) {
            return new ECDsa384();
        } // if

        if ((blength >= 65) && (blength <= 66)) {
            return new ECDsa521();
        } // if

        throw new ArgumentException(String.Format("Invalid public key length '{0}'.", blength));
    }
} // class ProviderFactory

/// <summary>
/// Holds one fixed key and its curve. The fields are set once in the constructor and never changed
/// afterwards, and KeySize is a constant.
/// </summary>
internal sealed class ECDsa112 : IECDsaKey {
    public ECDsaKeySize KeySize {
        get {
            return ECDsaKeySize.KeySize112bit;
        }
    }
    
    /// <summary>
    /// Returns the stored array itself, not a copy, so a caller that writes into it changes what
    /// later reads see.
    /// </summary>
    public byte[] PublicKey {
        get {
            return _publicKey;
        }
    }

    public ECCurve Curve {
        get {
            return _curve;
        }
    }

    public ECDomainParameters Parameters {
        get {
            return _parameters;
        }
    }

    public string Name {
        get {
            return _name;
        }
    }

    /// <summary>
    /// Unlike the other classes, this one builds a prime-field curve directly from q, a and b and
    /// decodes the generator point from encoded bytes. It then creates the domain parameters
    /// without a cofactor argument.
    /// </summary>
    public ECDsa112() {
        _publicKey = BigIntegers.AsUnsignedByteArray(new BigInteger("181ca7ab4ede300b60d2233aa3da3ab2fdb13210d094928085b20f88"));
        _name = "nistp112r1";
        BigInteger q = new BigInteger("", 16);
        BigInteger a = new BigInteger("000445315dd2bbcc16b1796900e834dc5d8e651b36bea03180ed29", 16);
        BigInteger b = new BigInteger("16", 16);
        BigInteger n = new BigInteger("", 16);
        _curve = new FpCurve(q, a, b);
        ECPoint g = _curve.DecodePoint(Hex.Decode("17b344a17a11df5bd4d38c2d834d06ef155f26d831f6d87a54deb0"));
        _parameters = new ECDomainParameters(_curve, g, n);
    } // ECDsa112
    
    private byte[] _publicKey = null;
    private ECCurve _curve = null;
    private ECDomainParameters _parameters = null;
    private string _name = null;
} // class ECDsa112

/// <summary>
/// Same layout as ECDsa112, except that the curve and domain parameters come from a named-curve
/// lookup instead of being built by hand.
/// </summary>
internal sealed class ECDsa192 : IECDsaKey {
    public ECDsaKeySize KeySize {
        get {
            return ECDsaKeySize.KeySize192bit;
        }
    }
    
    public byte[] PublicKey {
        get {
            return _publicKey;
        }
    }

    public ECCurve Curve {
        get {
            return _curve;
        }
    }

    public ECDomainParameters Parameters {
        get {
            return _parameters;
        }
    }

    public string Name {
        get {
            return _name;
        }
    }

    public ECDsa192() {
        _publicKey = BigIntegers.AsUnsignedByteArray(new BigInteger("16eea4a2a6496e3e3dd46cb3f014c593938c715b373b32c8d023ea122bb7b6daffd8d49202b8121fd98c636686fb5b2a"));
        _name = "nistp192r1";
        // The looked-up X9ECParameters supplies the curve, generator G, order N and cofactor H,
        // and all four are passed on to the domain parameters.
        X9ECParameters x9 = SecNamedCurves.GetByName("");
        _curve = x9.Curve;
        _parameters = new ECDomainParameters(x9.Curve, x9.G, x9.N, x9.H);
    } // ECDsa192
    
    private byte[] _publicKey = null;
    private ECCurve _curve = null;
    private ECDomainParameters _parameters = null;
    private string _name = null;
} // class ECDsa192

/// <summary>
/// Same pattern as ECDsa192; only the stored key, the name and KeySize differ.
/// </summary>
internal sealed class ECDsa256 : IECDsaKey {
    public ECDsaKeySize KeySize {
        get {
            return ECDsaKeySize.KeySize256bit;
        }
    }
    
    public byte[] PublicKey {
        get {
            return _publicKey;
        }
    }

    public ECCurve Curve {
        get {
            return _curve;
        }
    }

    public ECDomainParameters Parameters {
        get {
            return _parameters;
        }
    }

    public string Name {
        get {
            return _name;
        }
    }

    public ECDsa256() {
        _publicKey = BigIntegers.AsUnsignedByteArray(new BigInteger("04f5cd880c1cd816757e5d04cd717f34afdcccd90ccf54908dbcaadc3a49c2b61287edb7abd8e49c815bfa44fa9f2d5ab265705a286b8bfc46a92ba1c0fcaeb41b"));
        _name = "nistp256r1";
        X9ECParameters x9 = SecNamedCurves.GetByName("");
        _curve = x9.Curve;
        _parameters = new ECDomainParameters(x9.Curve, x9.G, x9.N, x9.H);
    } // ECDsa256
    
    private byte[] _publicKey = null;
    private ECCurve _curve = null;
    private ECDomainParameters _parameters = null;
    private string _name = null;
} // class ECDsa256

internal sealed class ECDsa384 : IECDsaKey {
    public ECDsaKeySize KeySize {
        get {
            return ECDsaKeySize.KeySize384bit;
        }
    }
    
    public byte[] PublicKey {
        get {
            return _publicKey;
        }
    }

    public ECCurve Curve {
        get {
            return _curve;
        }
    }

    public ECDomainParameters Parameters {
        get {
            return _parameters;
        }
    }

    public string Name {
        get {
            return _name;
        }
    }

    public ECDsa384() {
        // Unlike the other classes, this one parses the public key string with an explicit radix
        // of 16 before it is converted to unsigned bytes.
        _publicKey = BigIntegers.AsUnsignedByteArray(new BigInteger("AA87CA22BE8B05378EB1C71EF320AD746E1D3B628BA79B9859F741E082542A385502F25DBF55296C3A545E3872760AB73617DE4A96262C6F5D9E98BF9292DC29F8F41DBD289A147CE9DA3113B5F0B8C00A60B1CE1D7E819D7A431D7C90EA0E5F", 16));
        _name = "nistp384r1";
        X9ECParameters x9 = SecNamedCurves.GetByName("");
        _curve = x9.Curve;
        _parameters = new ECDomainParameters(x9.Curve, x9.G, x9.N, x9.H);
    } // ECDsa384
    
    private byte[] _publicKey = null;
    private ECCurve _curve = null;
    private ECDomainParameters _parameters = null;
    private string _name = null;
} // class ECDsa384
