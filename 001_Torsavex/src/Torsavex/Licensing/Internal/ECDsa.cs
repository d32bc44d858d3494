/*
 * Defines one class per curve size, each holding an identifier, name, curve and domain parameters
 * that its constructor computes once and read-only getters then return unchanged. ECDsaP112r1
 * assembles its curve from hex field, coefficient and order values plus a decoded base point.
 * ECDsaP192r1, ECDsaP256r1 and ECDsaP384r1 take theirs from a named SEC curve lookup. Constructing
 * any of them repeats the parsing work each time.
 */
namespace Torsavex.Licensing.Internal
{
    internal sealed class ECDsaP112r1 : ECDsaCollection
    {
        /// <summary>
        /// These fields are assigned only in the constructor, and the getters hand out the same
        /// references, so writing into the Identifier array changes it for every later reader of
        /// this instance.
        /// </summary>
        private byte[] identifier;
        private ECCurve curve;
        private ECDomainParameters parameters;
        private string name;

        /// <summary>
        /// Fixed per class, and matches the value that CreateECDsa maps to this class.
        /// </summary>
        public ECDsaKeySize KeySize
        {
            get
            {
                return ECDsaKeySize.KeySize112bit;
            }
        }

        public byte[] Identifier
        {
            get
            {
                return identifier;
            }
        }

        public ECCurve Curve
        {
            get
            {
                return curve;
            }
        }

        public ECDomainParameters Parameters
        {
            get
            {
                return parameters;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public ECDsaP112r1()
        {
            // With no radix given, the identifier string is parsed as decimal, and
            // AsUnsignedByteArray turns the number into big-endian bytes without a sign byte.
            identifier = BigIntegers.AsUnsignedByteArray(new BigInteger("<p112r1-identifier>"));
            name = "<p112r1-name>";
            BigInteger q = new BigInteger("<p112r1-q>", 16);
            BigInteger a = new BigInteger("<p112r1-a>", 16);
            BigInteger b = new BigInteger("<p112r1-b>", 16);
            BigInteger n = new BigInteger("<p112r1-n>", 16);
            // q is the prime of the field, and a and b are the coefficients of y^2 = x^3 + ax + b
            // taken modulo q.
            curve = new FpCurve(q, a, b);
            // The generator is decoded from encoded point bytes against the curve just built, so
            // curve has to be assigned first; a bad encoding makes DecodePoint throw and the
            // constructor fails.
            ECPoint g = curve.DecodePoint(Hex.Decode("<p112r1-g>"));
            // n is the order of g, and no cofactor is passed here, unlike the classes below that
            // forward curveParameters.H.
            parameters = new ECDomainParameters(curve, g, n);
        }
    }

    internal sealed class ECDsaP192r1 : ECDsaCollection
    {
        private byte[] identifier;
        private ECCurve curve;
        private ECDomainParameters parameters;
        private string name;

        public ECDsaKeySize KeySize
        {
            get
            {
                return ECDsaKeySize.KeySize192bit;
            }
        }

        public byte[] Identifier
        {
            get
            {
                return identifier;
            }
        }

        public ECCurve Curve
        {
            get
            {
                return curve;
            }
        }

        public ECDomainParameters Parameters
        {
            get
            {
                return parameters;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public ECDsaP192r1()
        {
            identifier = BigIntegers.AsUnsignedByteArray(new BigInteger("<p192r1-identifier>"));
            name = "<p192r1-name>";
            // The name selects a curve from the SEC named-curve table; an unknown name returns
            // null, and the next line then throws NullReferenceException.
            X9ECParameters curveParameters = SecNamedCurves.GetByName("<p192r1-curve>");
            curve = curveParameters.Curve;
            // Curve, base point G, order N and cofactor H all come from the same lookup, so the
            // stored curve and the parameters agree.
            parameters = new ECDomainParameters(curveParameters.Curve, curveParameters.G, curveParameters.N, curveParameters.H);
        }
    }

    internal sealed class ECDsaP256r1 : ECDsaCollection
    {
        private byte[] identifier;
        private ECCurve curve;
        private ECDomainParameters parameters;
        private string name;

        public ECDsaKeySize KeySize
        {
            get
            {
                return ECDsaKeySize.KeySize256bit;
            }
        }

        public byte[] Identifier
        {
            get
            {
                return identifier;
            }
        }

        public ECCurve Curve
        {
            get
            {
                return curve;
            }
        }

        public ECDomainParameters Parameters
        {
            get
            {
                return parameters;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public ECDsaP256r1()
        {
            identifier = BigIntegers.AsUnsignedByteArray(new BigInteger("<p256r1-identifier>"));
            name = "<p256r1-name>";
            X9ECParameters curveParameters = SecNamedCurves.GetByName("<p256r1-curve>");
            curve = curveParameters.Curve;
            parameters = new ECDomainParameters(curveParameters.Curve, curveParameters.G, curveParameters.N, curveParameters.H);
        }
    }

    internal sealed class ECDsaP384r1 : ECDsaCollection
    {
        private byte[] identifier;
        private ECCurve curve;
        private ECDomainParameters parameters;
        private string name;

        public ECDsaKeySize KeySize
        {
            get
            {
                return ECDsaKeySize.KeySize384bit;
            }
        }

        public byte[] Identifier
        {
            get
            {
                return identifier;
            }
        }

        public ECCurve Curve
        {
            get
            {
                return curve;
            }
        }

        public ECDomainParameters Parameters
        {
            get
            {
                return parameters;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public ECDsaP384r1()
        {
            // Unlike the smaller classes, this identifier string is parsed with radix 16 before
            // conversion to unsigned bytes.
            identifier = BigIntegers.AsUnsignedByteArray(new BigInteger("<p384r1-identifier>", 16));
            name = "<p384r1-name>";
            X9ECParameters curveParameters = SecNamedCurves.GetByName("<p384r1-curve>");
            curve = curveParameters.Curve;
            parameters = new ECDomainParameters(curveParameters.Curve, curveParameters.G, curveParameters.N, curveParameters.H);
        }
    }
}
