/*
 * Holds license tracking records in a dictionary keyed by string, alongside a private lock object.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Torsavex.Licensing
{
    internal sealed class LicenseTracker : lmsfggzy
    {
        private readonly object syncLock = new object();
        private readonly Dictionary<string, LicenseTrackingInfo> trackingInfos = new Dictionary<string, LicenseTrackingInfo>();
    }
}
