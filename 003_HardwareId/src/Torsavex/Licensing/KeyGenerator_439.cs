/*
 * Supplies BouncyCastle elliptic-curve parameter sets through the IECCurve interface.
 * ECCurveUtility picks a provider either by a numeric group id or by the length of a signature
 * array, and it returns a new instance on every call, so each call rebuilds the curve. Each
 * provider fills its curve, domain parameters, name and id bytes once in its constructor and
 * afterwards only reads them back.
 */
using System;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
namespace Torsavex.Licensing
{
    internal static class ECCurveUtility
    {
        /// <summary>
        /// Ids 0 to 4 each map to one provider, matching the GroupId of the providers shown (0 for
        /// Secp256k1, 1 for Secp256r1); any other id throws ArgumentException.
        /// </summary>
        public static IECCurve Create(int type)
        {
            switch (type)
            {
                case 0: return new ECCurveProviderSecp256k1();
                case 1: return new ECCurveProviderSecp256r1();
                case 2: return new ECCurveProviderSecp521r1();
                case 3: return new ECCurveProviderSecp384r1();
                case 4: return new ECCurveProviderBrainpoolp256r1();
                default: throw new ArgumentException("\x55\x6e\x6b\x6e\x6f\x77\x6e\x20\x45\x43\x43\x75\x72\x76\x65\x20\x74\x79\x70\x65\x20\u007b\x30\x7d\x2e");
            }
        }
        /// <summary>
        /// Chooses by signature length alone. A 64-byte array yields the Secp521r1 provider and a
        /// 131-byte one the Brainpoolp256r1 provider. A length in no range, such as 50, throws
        /// ArgumentException with the length formatted into the message.
        /// </summary>
        public static IECCurve Create(byte[] sign)
        {
            int bytes = sign.Length;
            if (bytes >= 28 && bytes <= 29)
            {
                return new ECCurveProviderSecp256k1();
            }
            if (bytes >= 48 && bytes <= 49)
            {
                return new ECCurveProviderSecp256r1();
            }
            if (bytes >= 64 && bytes <= 65)
            {
                return new ECCurveProviderSecp521r1();
            }
            if (bytes >= 96 && bytes <= 97)
            {
                return new ECCurveProviderSecp384r1();
            }
            if (bytes >= 130 && bytes <= 133)
            {
                return new ECCurveProviderBrainpoolp256r1();
            }
            throw new ArgumentException(String.Format("\x55\x6e\x6b\x6e\x6f\x77\x6e\x20\x45\x43\x43\x75\x72\x76\x65\x20\x74\x79\x70\x65\x20\u007b\x30\x7d\x2e", bytes));
        }
    }
    /// <summary>
    /// Builds the curve by hand from constant prime, coefficients, order and generator instead of
    /// using a named-curve lookup.
    /// </summary>
    internal sealed class ECCurveProviderSecp256k1 : IECCurve
    {
        private byte[] id;
        private ECCurve curve;
        private ECDomainParameters ecDomain;
        private string name;
        public int GroupId
        {
            get { return 0x00; }
        }
        public byte[] Oid
        {
            // Returns the internal array itself, so a caller that changes it changes this
            // provider's id.
            get { return this.id; }
        }
        public ECCurve Curve
        {
            get { return this.curve; }
        }
        public ECDomainParameters DomainParameters
        {
            get { return this.ecDomain; }
        }
        public string Name
        {
            get { return this.name; }
        }
        public ECCurveProviderSecp256k1()
        {
            // The id text is parsed as base 10, since no radix is given, and stored as unsigned
            // big-endian bytes.
            this.id = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(new Org.BouncyCastle.Math.BigInteger("\x31\x33\x32\x30"));
            BigInteger mi = new BigInteger("\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x45\x46\x46\x46\x46\x46\x43\x32\x46", 16);
            BigInteger a = new BigInteger("\x30", 16);
            BigInteger b = new BigInteger("\x37", 16);
            BigInteger n = new BigInteger("\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x46\x45\x42\x41\x41\x45\x44\x43\x45\x36\x41\x46\x38\x34\x38\x41\x30\x33\x42\x42\x46\x44\x32\x35\x45\x38\x43\x44\x30\x33\x36\x34\x31\x34\x31", 16);
            // The curve must exist before the generator is decoded, because DecodePoint reads the
            // hex-decoded point bytes on this curve.
            this.curve = new FpCurve(mi, a, b);
            ECPoint g = this.curve.DecodePoint(Org.BouncyCastle.Utilities.Encoders.Hex.Decode("\x30\x34\x32\x32\x35\x39\x38\x44\x33\x39\x41\x31\x36\x35\x38\x33\x35\x34\x34\x45\x33\x34\x41\x37\x35\x44\x37\x44\x41\x31\x37\x46\x30\x46\x41\x45\x32\x38\x42\x32\x30\x31\x44\x39\x42\x35\x30\x34\x44\x36\x42\x43\x45\x38\x43\x37\x30\x39\x38\x41\x39\x41\x39\x41\x37\x35\x46\x38\x31\x30\x43\x32\x30\x44\x34\x35\x43\x34\x32\x37\x33\x37\x34\x43\x44\x31\x35\x42\x31\x38\x30\x31\x38\x38\x33\x34\x33\x35\x35\x31\x38\x41\x32\x41\x39\x36\x35\x31\x42\x32\x33\x38\x36\x41\x42\x39\x35\x36"));
            this.name = "\x73\x65\x63\x70\x32\x35\x36\x6b\x31";
            // This three-argument form leaves the cofactor at BouncyCastle's default of one.
            this.ecDomain = new ECDomainParameters(this.curve, g, n);
        }
    }
    /// <summary>
    /// Takes its parameters from BouncyCastle's SecNamedCurves table instead of from literals.
    /// </summary>
    internal sealed class ECCurveProviderSecp256r1 : IECCurve
    {
        private byte[] id;
        private ECCurve curve;
        private ECDomainParameters ecDomain;
        private string name;
        public int GroupId
        {
            get { return 0x01; }
        }
        public byte[] Oid
        {
            get { return this.id; }
        }
        public ECCurve Curve
        {
            get { return this.curve; }
        }
        public ECDomainParameters DomainParameters
        {
            get { return this.ecDomain; }
        }
        public string Name
        {
            get { return this.name; }
        }
        public ECCurveProviderSecp256r1()
        {
            this.id = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(new Org.BouncyCastle.Math.BigInteger("\x31\x33\x32\x31"));
            this.name = "\x73\x65\x63\x70\x32\x35\x36\x72\x31";
            X9ECParameters ecp = SecNamedCurves.GetByName("\x73\x65\x63\x70\x32\x35\x36\x72\x31");
            this.curve = ecp.Curve;
            // Unlike the hand-built provider, this one passes the cofactor H from the table
            // explicitly.
            this.ecDomain = new ECDomainParameters(ecp.Curve, ecp.G, ecp.N, ecp.H);
        }
    }
}
