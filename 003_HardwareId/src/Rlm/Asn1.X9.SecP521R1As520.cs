/*
 * Supplies the curve domain parameters reported as license type 1. The seed is parsed from a
 * decimal StringTable value, while the curve, base point, order and cofactor come from a SEC named
 * curve looked up by a name stored in the table.
 */
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Utilities;

namespace Rlm {
   /// <summary>
   /// Curve parameters taken from a named SEC curve
   /// </summary>
   internal sealed class SecP521R1As520 : ICurveParameters {
      private byte[] seed;/// <inheritdoc />
      public int LicenseType { get { return 1; } }/// <inheritdoc />
      public byte[] Seed { get { return seed; } }/// <inheritdoc />
      public ECCurve Curve { get { return curve; } }private ECCurve curve;/// <inheritdoc />
      public ECDomainParameters Parameters { get { return parameters; } }
      private Org.BouncyCastle.Crypto.Parameters.ECDomainParameters parameters;/// <inheritdoc />
      public string OID { get { return oid; } }private string oid;

      /// <summary>
      /// Initializes a new instance of the SecP521R1As520 class
      /// </summary>
      public SecP521R1As520() {
         seed = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(
                                             new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 61011)));
            oid = StringTable.Get("", 58630);
            // GetByName returns null for a name it does not know, and the next line would then
            // throw a NullReferenceException.
            X9ECParameters namedCurve = Org.BouncyCastle.Asn1.Sec.SecNamedCurves.GetByName(StringTable.Get("", 59127));
            curve = namedCurve.Curve;
            // Unlike the type 0 parameters built from explicit values, this passes the named
            // curve's cofactor H through.
            parameters = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(namedCurve.Curve, namedCurve.G,
                namedCurve.N, namedCurve.H);
      }
   }
}
