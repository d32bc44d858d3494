/*
 * Builds the curve domain parameters reported as license type 0 from StringTable values: a decimal
 * seed, an OID string, and hexadecimal field prime q, coefficients a and b and order n. The base
 * point is decoded onto the curve formed from q, a and b.
 */
using System;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Utilities;

namespace Rlm {
   /// <summary>
   /// Curve parameters built from explicit field, coefficient, base point and order values
   /// </summary>
   internal sealed class SecP521R1 : ICurveParameters {
      private byte[] seed;/// <inheritdoc />
      public int LicenseType { get { return 0; } }/// <inheritdoc />
      public byte[] Seed { get { return seed; } }/// <inheritdoc />
      public ECCurve Curve { get { return curve; } }private ECCurve curve;/// <inheritdoc />
      public ECDomainParameters Parameters { get { return parameters; } }
      private Org.BouncyCastle.Crypto.Parameters.ECDomainParameters parameters;/// <inheritdoc />
      public string OID { get { return oid; } }private string oid;
      /// <summary>
      /// Initializes a new instance of the SecP521R1 class
      /// </summary>
      public SecP521R1() {
         // The one-argument BigInteger constructor parses base ten, and AsUnsignedByteArray drops
         // any sign byte, so Seed holds only the magnitude bytes.
         seed = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(
                                             new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 60193)));
         oid = StringTable.Get("", 58652);
         var q = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 61207), 16);
         var a = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 60414), 16);
         var b = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 63165), 16);
         var n = new Org.BouncyCastle.Math.BigInteger(StringTable.Get("", 59730), 16);
         curve = new Org.BouncyCastle.Math.EC.FpCurve(q, a, b);
         // This must follow the FpCurve construction, because the point is decoded onto that
         // curve.
         var g = curve.DecodePoint(Org.BouncyCastle.Utilities.Encoders.Hex.Decode(StringTable.Get("", 58136)));
         // With no cofactor argument, BouncyCastle takes the cofactor as one.
         parameters = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(curve, g, n);
      }
   }
}
