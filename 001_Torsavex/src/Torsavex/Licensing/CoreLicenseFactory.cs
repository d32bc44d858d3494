using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Creates core license services.
    /// </summary>
    internal class CoreLicenseFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
    {
        #region ILicenseFactory Members
        /// <summary>
        /// Creates a restriction for the given type.
        /// </summary>
        /// <param name="actualType">The type name.</param>
        /// <returns>The restriction instance.</returns>
        public virtual Restriction CreateRestriction(string actualType)
        {
            switch (actualType)
            {
                // We want it in alphabetical order - kind of a pain to do, but worth it.
                case "Torsavex.Licensing.BetaRestriction":
                    return new BetaRestriction();
                case "Torsavex.Licensing.DomainRestriction":
                    return new DomainRestriction();
                case "Torsavex.Licensing.HardwareRestriction":
                    return new HardwareRestriction();
                case "Torsavex.Licensing.TrialRestriction":
                    return new TrialRestriction();
                case "Torsavex.Licensing.UsageRestriction":
                    return new UsageRestriction();
            }
            return CreateCustomRestriction(actualType);
        }

        /// <summary>
        /// Creates a feature for the given type.
        /// </summary>
        /// <param name="actualType">The type name.</param>
        /// <returns>The feature instance.</returns>
        public virtual Feature CreateFeature(string actualType)
        {
            // Default to a non-typed feature.
            return new Feature(actualType);
        }

        /// <summary>
        /// Creates a field for the given type.
        /// </summary>
        /// <param name="actualType">The type name.</param>
        /// <returns>The field instance.</returns>
        public virtual Field CreateField(string actualType)
        {
            // Default to a non-typed field.
            return new Field(actualType);
        }
        #endregion

        #region ISignatureProviderFactory Members
        /// <summary>
        /// Creates a new signature provider for the specified type.
        /// </summary>
        /// <param name="actualType">The type of signature provider to be created.</param>
        /// <returns>A signature provider for the specified actualType.</returns>
        public virtual ISignatureProvider CreateSignatureProvider(string actualType)
        {
            // We want it in alphabetical order.
            if ("ECDsaSignature".Equals(actualType, StringComparison.OrdinalIgnoreCase))
                return new ECDsaSignature();
            if ("RSASignature".Equals(actualType, StringComparison.OrdinalIgnoreCase))
                return new RSASignature();
            return CreateCustomSignatureProvider(actualType);
        }
        #endregion

        public virtual Restriction CreateCustomRestriction(String actualType)
        {
            return null;
        }

        public virtual ISignatureProvider CreateCustomSignatureProvider(String actualType)
        {
            return null;
        }
    }
}
