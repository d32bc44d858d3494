/*
 * Builds a fixed registry of five prime-field elliptic curve domain parameter sets, keyed by curve
 * identifier, in the static constructor, which runs before any member is used. It also builds two
 * tables that translate between curve names and those identifiers. Each parameter set is assembled
 * from values read through StringTable: the prime p, the order n, two curve coefficients and a
 * base point. GetByOid only reads the parameter table, which nothing in this class writes to after
 * the static constructor.
 */
using System.Collections;

namespace Torsavex.Licensing {
    internal sealed class NamedCurves {
        internal static readonly IDictionary NameToId;
        internal static readonly IDictionary IdToParameters;
        internal static readonly IDictionary IdToName;

        /// <summary>
        /// The private constructor stops instances from being created, so the class is used only
        /// through its static members.
        /// </summary>
        private NamedCurves() {
        }

        static NamedCurves() {
            NameToId = Collections.CreateHashtable();
            IdToParameters = Collections.CreateHashtable();
            IdToName = Collections.CreateHashtable();

            BigInteger p = new BigInteger(StringTable.Get("", 61758));
            BigInteger n = new BigInteger(StringTable.Get("", 60047));
            FpCurve curve = new FpCurve(p, new BigInteger(StringTable.Get("", 57707)), new BigInteger(StringTable.Get("", 58507)));
            // The base point's x coordinate is the constant 2, and its y coordinate comes from the
            // table. n is the order passed to ECDomainParameters with that point.
            ECDomainParameters parameters = new ECDomainParameters(curve, curve.CreatePoint(BigInteger.Two, new BigInteger(StringTable.Get("", 59916)), false), n);
            IdToParameters[CurveIdentifiers.Curve1] = parameters;

            p = new BigInteger(StringTable.Get("", 61758));
            n = new BigInteger(StringTable.Get("", 60047));
            curve = new FpCurve(p, new BigInteger(StringTable.Get("", 57707)), new BigInteger(StringTable.Get("", 58507)));
            parameters = new ECDomainParameters(curve, curve.CreatePoint(BigInteger.Two, new BigInteger(StringTable.Get("", 59916)), false), n);
            // Curve4 uses the same StringTable entries as Curve1, so it gets its own equal-valued
            // parameter objects.
            IdToParameters[CurveIdentifiers.Curve4] = parameters;

            p = new BigInteger(StringTable.Get("", 58503));
            n = new BigInteger(StringTable.Get("", 59096));
            curve = new FpCurve(p, new BigInteger(StringTable.Get("", 63080)), new BigInteger(StringTable.Get("", 59943)));
            parameters = new ECDomainParameters(curve, curve.CreatePoint(BigInteger.Two, new BigInteger(StringTable.Get("", 59419)), false), n);
            IdToParameters[CurveIdentifiers.Curve2] = parameters;

            p = new BigInteger(StringTable.Get("", 61719));
            n = new BigInteger(StringTable.Get("", 59774));
            curve = new FpCurve(p, new BigInteger(StringTable.Get("", 57508)), new BigInteger(StringTable.Get("", 62767)));
            // For this pair of curves the base point's x coordinate is 1 rather than 2.
            parameters = new ECDomainParameters(curve, curve.CreatePoint(BigInteger.One, new BigInteger(StringTable.Get("", 63561)), false), n);
            IdToParameters[CurveIdentifiers.Curve5] = parameters;

            p = new BigInteger(StringTable.Get("", 61719));
            n = new BigInteger(StringTable.Get("", 59774));
            curve = new FpCurve(p, new BigInteger(StringTable.Get("", 57508)), new BigInteger(StringTable.Get("", 62767)));
            parameters = new ECDomainParameters(curve, curve.CreatePoint(BigInteger.One, new BigInteger(StringTable.Get("", 63561)), false), n);
            // Curve3 repeats the Curve5 entries, so the two identifiers map to equal but distinct
            // parameter objects.
            IdToParameters[CurveIdentifiers.Curve3] = parameters;

            NameToId[StringTable.Get("", 58923)] = CurveIdentifiers.Curve1;
            NameToId[StringTable.Get("", 60010)] = CurveIdentifiers.Curve2;
            NameToId[StringTable.Get("", 58722)] = CurveIdentifiers.Curve3;
            NameToId[StringTable.Get("", 58459)] = CurveIdentifiers.Curve4;
            NameToId[StringTable.Get("", 60523)] = CurveIdentifiers.Curve5;

            // Each IdToName entry uses the same StringTable entry as the matching NameToId entry,
            // so the two tables are exact inverses of each other.
            IdToName[CurveIdentifiers.Curve1] = StringTable.Get("", 58923);
            IdToName[CurveIdentifiers.Curve2] = StringTable.Get("", 60010);
            IdToName[CurveIdentifiers.Curve3] = StringTable.Get("", 58722);
            IdToName[CurveIdentifiers.Curve4] = StringTable.Get("", 58459);
            IdToName[CurveIdentifiers.Curve5] = StringTable.Get("", 60523);
        }

        /// <summary>
        /// The lookup only finds the five identifiers registered above, and the stored value is
        /// cast to ECDomainParameters.
        /// </summary>
        public static ECDomainParameters GetByOid(ObjectIdentifier oid) {
            return (ECDomainParameters)IdToParameters[oid];
        }
    }
}
