/*
 * Wraps a TrialRestriction for LicenseSerializer: the constructor hands it to the base class and
 * also keeps a typed reference in licenseData.
 */
namespace Torsavex.Licensing
{
    internal sealed partial class TrialStatusSerializer : LicenseSerializer, ILicenseSerializable
    {
        private readonly TrialRestriction licenseData;

        #region Constructors


        public TrialStatusSerializer(TrialRestriction data)
            : base(data)
        {
            this.licenseData = data;
        }

        #endregion
    }
}
