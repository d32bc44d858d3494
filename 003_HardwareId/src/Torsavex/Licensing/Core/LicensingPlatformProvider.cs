/*
 * Hands out the shared LicensingServices instance's storage service, read afresh on each access
 * and never cached.
 */
namespace Torsavex.Licensing.Core
{
    internal sealed class LicensingPlatformProvider
    {
        public static IStorageService StorageService
        {
            get { return LicensingServices.Instance.StorageService; }
        }
        public LicensingPlatformProvider()
        {
        }
        private static object SyncRoot = new object();
    }
}
