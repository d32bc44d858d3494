namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents the serializer for beta restrictions.
    /// </summary>
    internal sealed partial class BetaRestrictionSerializer : vyxtngup, ILicenseSerializable
    {
        /// <summary>
        /// The restriction is also passed to the base constructor, and this field keeps it under
        /// its specific type.
        /// </summary>
        readonly BetaRestriction restriction;

        public BetaRestrictionSerializer(BetaRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
    }

    /// <summary>
    /// Represents the serializer for custom restrictions.
    /// </summary>
    internal sealed partial class CustomRestrictionSerializer : vyxtngup, ILicenseSerializable
    {
        /// <summary>
        /// The restriction is also handed to the base constructor, and this field keeps it as a
        /// CustomRestriction.
        /// </summary>
        readonly CustomRestriction restriction;

        public CustomRestrictionSerializer(CustomRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
    }

    /// <summary>
    /// Represents the serializer for restrictive domains.
    /// </summary>
    internal sealed partial class DomainRestrictionSerializer : vyxtngup, ILicenseSerializable
    {
        /// <summary>
        /// The restriction is also given to the base class, and this field keeps it as a
        /// DomainRestriction.
        /// </summary>
        readonly DomainRestriction restriction;

        public DomainRestrictionSerializer(DomainRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
    }

    /// <summary>
    /// Represents the serializer for restrictive hardware identifications.
    /// </summary>
    internal sealed partial class HardwareRestrictionSerializer : vyxtngup, ILicenseSerializable
    {
        /// <summary>
        /// The restriction is also given to the base class, and this field keeps it as a
        /// HardwareRestriction.
        /// </summary>
        readonly HardwareRestriction restriction;

        public HardwareRestrictionSerializer(HardwareRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
    }
}
