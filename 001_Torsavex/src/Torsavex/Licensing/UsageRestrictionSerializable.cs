/*
 * Wraps a UsageRestriction for license serialization, handing it to the base class and also
 * keeping it in its own typed field.
 */
namespace Torsavex.Licensing
{
    internal sealed partial class UsageRestrictionSerializable : LicenseWriterBase, ILicenseSerializable
    {
        /// <summary>
        /// Typed copy of the base reference, so UsageRestriction members need no cast.
        /// </summary>
        private readonly UsageRestriction instance;

        public UsageRestrictionSerializable(UsageRestriction instance) : base(instance)
        {
            this.instance = instance;
        }
    }
}
