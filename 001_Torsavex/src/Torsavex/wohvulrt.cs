/*
 * Default factory for licensing objects. Features and fields are always newly created.
 * Restrictions are chosen from built-in types by name, and signature providers by algorithm name.
 * Names that match nothing go to overridable hooks that return null.
 */
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        class wohvulrt : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
        {
            /// <summary>
            /// Names are compared with ==, so matching is exact and case-sensitive; any name not
            /// matched goes to trqpbpdb.
            /// </summary>
            public virtual Restriction CreateRestriction(string name)
            {
                if (name == wohvumdg.wwilrnpc("", 60874))
                {
                    return new BetaRestriction();
                }

                if (name == wohvumdg.wwilrnpc("", 60651))
                {
                    return new DomainRestriction();
                }

                if (name == wohvumdg.wwilrnpc("", 58683))
                {
                    return new HardwareRestriction();
                }

                if (name == wohvumdg.wwilrnpc("", 61492))
                {
                    return new TrialRestriction();
                }

                if (name == wohvumdg.wwilrnpc("", 58873))
                {
                    return new UsageRestriction();
                }

                return trqpbpdb(name);
            }

            public virtual Feature CreateFeature(string name)
            {
                return new Feature(name);
            }

            public virtual Field CreateField(string name)
            {
                return new Field(name);
            }

            public virtual ISignatureProvider CreateSignatureProvider(string name)
            {
                // Unlike restriction names, provider names match case-insensitively, using ordinal
                // comparison.
                if (wohvumdg.wwilrnpc("", 59328).Equals(name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return new ECDsaSignature();
                }

                if (wohvumdg.wwilrnpc("", 59919).Equals(name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return new RSASignature();
                }

                return xtvpabrx(name);
            }

            /// <summary>
            /// Extension point for subclasses. The default null tells callers such as
            /// wohvulrr.CreateRestriction that the name is unknown.
            /// </summary>
            public virtual Restriction trqpbpdb(string name)
            {
                return null;
            }

            public virtual ISignatureProvider xtvpabrx(string name)
            {
                return null;
            }
        }
    }
}
