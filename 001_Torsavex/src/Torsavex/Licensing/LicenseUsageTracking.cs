using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides functionality to track license usage across the application
    /// </summary>
    public static class LicenseUsageTracking
    {
        /// <summary>
        /// Guards only GetTrackingInfo; Enable, Disable, Clear and the two properties reach the
        /// current tracker without taking this lock.
        /// </summary>
        private static readonly object lockObject = new object();

        /// <summary>
        /// Gets a value indicating whether license usage tracking is enabled
        /// </summary>
        public static bool IsEnabled => LicenseUsageTrackerFactory.CurrentTracker.IsEnabled;

        /// <summary>
        /// Gets all tracked license information
        /// </summary>
        public static IEnumerable<ILicenseTrackingInfo> TrackedLicenses => LicenseUsageTrackerFactory.CurrentTracker.GetAllTrackedLicenses();

        /// <summary>
        /// Enables license usage tracking
        /// </summary>
        public static void Enable()
        {
            // The flag is set on whatever tracker the factory returns at this moment, so replacing
            // the current tracker afterwards loses the setting.
            LicenseUsageTrackerFactory.CurrentTracker.IsEnabled = true;
        }

        /// <summary>
        /// Disables license usage tracking
        /// </summary>
        public static void Disable()
        {
            LicenseUsageTrackerFactory.CurrentTracker.IsEnabled = false;
        }

        /// <summary>
        /// Clears all tracked license information
        /// </summary>
        public static void Clear()
        {
            // Clear is delegated to the tracker and does not change whether tracking is enabled.
            LicenseUsageTrackerFactory.CurrentTracker.Clear();
        }

        /// <summary>
        /// Gets tracking information for a specific license
        /// </summary>
        /// <param name="licenseId">License identifier</param>
        /// <returns>License tracking information, or null if not found</returns>
        public static ILicenseTrackingInfo GetTrackingInfo(string licenseId)
        {
            // The lock serialises lookups through this class only; other code that changes the
            // tracker's collection is not held off by it.
            lock (lockObject)
            {
                var allTracked = LicenseUsageTrackerFactory.CurrentTracker.GetAllTrackedLicenses();
                // A linear scan; when several entries share an id, the first one in enumeration
                // order is returned.
                foreach (ILicenseTrackingInfo info in allTracked)
                {
                    // Ordinal string equality, so a lookup is case-sensitive and a null licenseId
                    // matches only an entry whose LicenseId is null.
                    if (info.LicenseId == licenseId)
                        return info;
                }
                // A missing id, or an empty tracked set, yields null rather than an exception.
                return null;
            }
        }
    }
}
