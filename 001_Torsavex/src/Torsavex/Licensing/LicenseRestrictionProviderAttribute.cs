using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Names the restriction provider of a licensed type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal sealed class LicenseRestrictionProviderAttribute : Attribute
    {
        private readonly Type licenseRestrictionProvider;

        public LicenseRestrictionProviderAttribute(Type licenseRestrictionProvider)
        {
            this.licenseRestrictionProvider = licenseRestrictionProvider;
        }

        public Type LicenseRestrictionProvider
        {
            get { return licenseRestrictionProvider; }
        }
    }
}
