/*
 * Wraps a UsageRestriction for LicenseSerializer: the constructor hands it to the base class and
 * also keeps a typed reference in licenseData.
 */
namespace Torsavex.Licensing
{
    internal sealed partial class UsageRestrictionSerializer : LicenseSerializer, ILicenseSerializable
    {
        private readonly UsageRestriction licenseData;    

        #region Constructors
        
        public UsageRestrictionSerializer(UsageRestriction data)
            : base(data)
        {
            this.licenseData = data;
        }
        
        #endregion
    }
}
