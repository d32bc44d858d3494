/*
 * Maps a curve selector to an elliptic-curve definition built with BouncyCastle. CurveFactory
 * picks one of five ICurveDefinition classes, either from a numeric id or from the length of an
 * encoded byte array. EcCurve0 and EcCurve1 build their curve, domain parameters, name and
 * encoding once in the constructor. After that they only expose them through read-only properties.
 */
using System;
using Zalbefen.Libraries.Extensibility;
using Zalbefen.Libraries.Protection;

namespace G3
{
    internal static class CurveFactory
    {
        /// <summary>
        /// Ids 0 through 4 map one-to-one to EcCurve0 through EcCurve4. Any other id, including a
        /// negative one, throws ArgumentException.
        /// </summary>
        public static ICurveDefinition Create(int curveId)
        {
            switch (curveId)
            {
                case 0: return new EcCurve0();
                case 1: return new EcCurve1();
                case 2: return new EcCurve2();
                case 3: return new EcCurve3();
                case 4: return new EcCurve4();
                default: throw new ArgumentException(StringTable.Get("", 60367));
            }
        }
        /// <summary>
        /// The curve is chosen by array length alone, and the contents are not inspected. For
        /// example, a 65-byte array falls in 64–65 and yields EcCurve2. A 50-byte array matches no
        /// range and throws ArgumentException with 50 formatted into the message.
        /// </summary>
        public static ICurveDefinition Create(byte[] encoded)
        {
            int length = encoded.Length;

            if (length >= 28 && length <= 29)
                return new EcCurve0();

            if (length >= 48 && length <= 49)
                return new EcCurve1();

            if (length >= 64 && length <= 65)
                return new EcCurve2();

            if (length >= 96 && length <= 97)
                return new EcCurve3();

            // This range is wider than the others and accepts 130 through 133 bytes.
            if (length >= 130 && length <= 133)
                return new EcCurve4();

            throw new ArgumentException(string.Format(StringTable.Get("", 60467), length));
        }

    }

    internal sealed class EcCurve0 : ICurveDefinition
    {
        private byte[] encoded;
        private Org.BouncyCastle.Math.EC.ECCurve curve;
        private Org.BouncyCastle.Crypto.Parameters.ECDomainParameters domainParams;
        private string curveName;

        public int Id
        {
            get { return 0; }
        }
        public byte[] Encoding
        {
            get { return this.encoded; }
        }

        public Org.BouncyCastle.Math.EC.ECCurve Curve
        {
            get { return this.curve; }
        }

        public Org.BouncyCastle.Crypto.Parameters.ECDomainParameters DomainParams
        {
            get { return this.domainParams; }
        }

        public string CurveName
        {
            get { return this.curveName; }
        }
        public EcCurve0()
        {
            // Parses the table string as a base-10 integer. Its unsigned big-endian bytes, with no
            // leading sign byte, become the value returned by Encoding.
            this.encoded = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 60952)));

            this.curveName = StringTable.Get("", 61235);

            // The prime, both coefficients and the order are parsed as hexadecimal. FpCurve then
            // defines y² = x³ + ax + b over that prime field.
            var p = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 60207), 16);
            var a = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 61421), 16);
            var b = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 61963), 16);
            var n = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 58766), 16);

            this.curve = new Org.BouncyCastle.Math.EC.FpCurve(p, a, b);
            // The generator is decoded against the curve just built, so the hex must be a valid
            // point encoding for it or DecodePoint throws.
            byte[] encodedPoint = Org.BouncyCastle.Utilities.Encoders.Hex.Decode(StringTable.Get("", 61765));
            var point = this.curve.DecodePoint(encodedPoint);
            // No cofactor is passed here, unlike in EcCurve1.
            this.domainParams = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(curve, point, n);
        }
    }

    internal sealed class EcCurve1 : ICurveDefinition
    {
        private byte[] encoded;
        private Org.BouncyCastle.Math.EC.ECCurve curve;
        private Org.BouncyCastle.Crypto.Parameters.ECDomainParameters domainParams;
        private string curveName;

        public int Id
        {
            get { return 1; }
        }
        public byte[] Encoding
        {
            get { return this.encoded; }
        }

        public Org.BouncyCastle.Math.EC.ECCurve Curve
        {
            get { return this.curve; }
        }

        public Org.BouncyCastle.Crypto.Parameters.ECDomainParameters DomainParams
        {
            get { return this.domainParams; }
        }

        public string CurveName
        {
            get { return this.curveName; }
        }
        public EcCurve1()
        {
            this.encoded = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 63259)));
            this.curveName = StringTable.Get("", 61041);

            // The parameters come from BouncyCastle's SEC named-curve table instead of explicit
            // values.
            var X9 = Org.BouncyCastle.Asn1.Sec.SecNamedCurves.GetByName(StringTable.Get("", 62493));

            this.curve = X9.Curve;
            // Domain parameters are rebuilt from the named curve's generator, order and cofactor.
            this.domainParams = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(X9.Curve, X9.G, X9.N, X9.H);
        }
    }
}
