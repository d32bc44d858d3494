/*
 * Extends the default factory with a wrapped ILicenseFactory and a tracking flag; EnableTracking
 * and DisableTracking only set that flag and may be called in any order.
 */
using System.Diagnostics.CodeAnalysis;

namespace Torsavex.Licensing
{
    internal sealed partial class TrackingLicenseFactory : DefaultLicenseFactory, IObjectListener
    {
        private ILicenseFactory factory;

        private bool trackingEnabled;
        private LicenseTrackingInfo trackingInfo;

        public TrackingLicenseFactory(ILicenseFactory factory)
        {
            this.factory = factory;
        }

        public void EnableTracking()
        {
            trackingEnabled = true;
        }

        public void DisableTracking()
        {
            trackingEnabled = false;
        }
    }
}
