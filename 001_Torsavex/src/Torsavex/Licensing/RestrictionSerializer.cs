/*
 * Pairs each restriction kind with a serializer. The base class keeps the restriction as a
 * Restriction, and the trial and usage subclasses, which also implement ILicenseSerializable, keep
 * the same object again under its concrete type.
 */
namespace Torsavex.Licensing
{
    /// <summary>
    /// Base class for serializing license restrictions
    /// </summary>
    internal class RestrictionSerializer
    {
        private readonly Restriction _restriction;

        public RestrictionSerializer(Restriction restriction)
        {
            _restriction = restriction;
        }
    }

    /// <summary>
    /// Serializes trial restrictions
    /// </summary>
    internal sealed class TrialRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
    {
        /// <summary>
        /// The base field is private, so this field holds the same object, typed as
        /// TrialRestriction, for use inside this class.
        /// </summary>
        private readonly TrialRestriction _restriction;

        public TrialRestrictionSerializer(TrialRestriction restriction)
            : base(restriction)
        {
            _restriction = restriction;
        }
    }

    /// <summary>
    /// Serializes usage restrictions
    /// </summary>
    internal sealed class UsageRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
    {
        private readonly UsageRestriction _restriction;

        public UsageRestrictionSerializer(UsageRestriction restriction)
            : base(restriction)
        {
            _restriction = restriction;
        }
    }
}
