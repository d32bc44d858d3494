/*
 * Event data that takes a license key string, rejecting null with ArgumentNullException before
 * storing it, and exposes an ILicenseInstance through the read-only LicenseInstance property.
 */
using System;
namespace Torsavex.Licensing.Foundation
{
    internal sealed class LicenseManagerEventArgs : EventArgs
    {
        private string licenseKey;
        private ILicenseInstance instance;
        public ILicenseInstance LicenseInstance
        {
            get { return this.instance; }
        }
        public LicenseManagerEventArgs(string licenseKey)
        {
            if (licenseKey == null)
            {
                throw new ArgumentNullException("licenseKey");
            }
            this.licenseKey = licenseKey;
        }
    }
}
