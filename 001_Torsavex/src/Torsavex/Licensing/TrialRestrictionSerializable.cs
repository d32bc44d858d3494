/*
 * Wraps a TrialRestriction for license serialization, handing it to the base class and also
 * keeping it in its own typed field.
 */
namespace Torsavex.Licensing
{
    internal sealed partial class TrialRestrictionSerializable : LicenseWriterBase, ILicenseSerializable
    {
        /// <summary>
        /// Typed copy of the base reference, so TrialRestriction members need no cast.
        /// </summary>
        private readonly TrialRestriction instance;

        public TrialRestrictionSerializable(TrialRestriction instance) : base(instance)
        {
            this.instance = instance;
        }
    }
}
