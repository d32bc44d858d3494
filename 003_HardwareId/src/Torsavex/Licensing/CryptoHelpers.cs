/*
 * Supplies elliptic-curve parameter sets at three strengths, each built the same way. A field
 * initializer reads a curve name from a resource string, and the constructor passes that same name
 * to SecNamedCurves.GetByName. The curve and an ECDomainParameters built from the curve's
 * generator, order and cofactor are kept for signing code to read. Each class also stores a
 * separate order value, converted to unsigned big-endian bytes, and reports a fixed HandleId.
 * Initializers run before the constructor body, so all four values are set once the object exists.
 */
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Lowest-strength parameter set, identified by HandleId 2.
    /// </summary>
    internal sealed class CryptoParams112 : CryptoParams
    {
        /// <summary>
        /// BigIntegers.AsUnsignedByteArray drops the sign byte BigInteger would add, so a value
        /// such as 255 becomes one byte, 0xFF, not 0x00 0xFF.
        /// </summary>
        private byte[] order = BigIntegers.AsUnsignedByteArray(new BigInteger(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"KA6FXbznmZFbBSW1OmaMXB0BRyHyB")))));
        private ECCurve curve;
        ECDomainParameters domain;
        /// <summary>
        /// Reads the same resource key the constructor uses, so JceName always equals the name
        /// handed to GetByName.
        /// </summary>
        string jceName = Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"qXanrR6NXGQuw1t7M")));

        public byte[] Order
        {
            get { return order; }
        }
        public ECCurve Curve
        {
            get { return curve; }
        }
        public ECDomainParameters Domain
        {
            get { return domain; }
        }
        public string JceName
        {
            get { return jceName; }
        }

        public CryptoParams112()
        {
            // GetByName returns null for an unknown name, so a bad resource string fails here with
            // a NullReferenceException on the next line.
            var p = SecNamedCurves.GetByName(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"qXanrR6NXGQuw1t7M"))));
            this.curve = p.Curve;
            // Rebuilding the domain from G, N and H gives a single object that can be paired with
            // private or public key values.
            this.domain = new ECDomainParameters(p.Curve, p.G, p.N, p.H);
        }

        public int HandleId { get { return 2; } }
    }

    /// <summary>
    /// Same construction as the other two classes, with its own resource strings and HandleId 3.
    /// </summary>
    internal sealed class CryptoParams192 : CryptoParams
    {
        /// <summary>
        /// The decoded text is parsed as base-16 digits before conversion to bytes.
        /// </summary>
        private byte[] order = BigIntegers.AsUnsignedByteArray(new BigInteger(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"5egDOjjV9Ky6wBImQ3Yr4vo1Va+rfZNJX5"))), 16));
        private ECCurve curve;
        ECDomainParameters domain;
        string jceName = Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"bx08XqX47sO2KxdNi8EoJ")));

        public byte[] Order
        {
            get { return order; }
        }
        public ECCurve Curve
        {
            get { return curve; }
        }
        public ECDomainParameters Domain
        {
            get { return domain; }
        }
        public string JceName
        {
            get { return jceName; }
        }

        public CryptoParams192()
        {
            var p = SecNamedCurves.GetByName(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"bx08XqX47sO2KxdNi8EoJ"))));
            this.curve = p.Curve;
            this.domain = new ECDomainParameters(p.Curve, p.G, p.N, p.H);
        }

        public int HandleId { get { return 3; } }
    }

    /// <summary>
    /// Highest-strength set of the three, with HandleId 4.
    /// </summary>
    internal sealed class CryptoParams256 : CryptoParams
    {
        private byte[] order = BigIntegers.AsUnsignedByteArray(new BigInteger(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"Na7Uf/zJjx084vKFQtdp5eDYcL1Qw/a+tMvrE/g6MuvCzNuWVDP7"))), 16));
        private ECCurve curve;
        ECDomainParameters domain;
        string jceName = Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"Ihl~aNEBJoSS8Xl5dDyP")));

        public byte[] Order
        {
            get { return order; }
        }
        public ECCurve Curve
        {
            get { return curve; }
        }
        public ECDomainParameters Domain
        {
            get { return domain; }
        }
        public string JceName
        {
            get { return jceName; }
        }

        public CryptoParams256()
        {
            var p = SecNamedCurves.GetByName(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"Ihl~aNEBJoSS8Xl5dDyP"))));
            this.curve = p.Curve;
            this.domain = new ECDomainParameters(p.Curve, p.G, p.N, p.H);
        }

        public int HandleId { get { return 4; } }
    }
}
