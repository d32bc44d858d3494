/*
 * Keeps a lock object and a dictionary of LicenseTrackingInfo entries keyed by string.
 * Enumeration, updates and merging go through VirtualMachine.Invoke. Update takes either a license
 * with an entry, or an exception with an optional license and entry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class LicenseTracker : LicenseTrackerBase
{
    private readonly object _syncRoot = new object();
    /// <summary>
    /// Created empty with the instance, and never reassigned because the field is readonly.
    /// </summary>
    private readonly Dictionary<string, LicenseTrackingInfo> _entries = new Dictionary<string, LicenseTrackingInfo>();
    public IEnumerable<LicenseTrackingInfo> Entries
    {
        get
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            return (IEnumerable<LicenseTrackingInfo>)VirtualMachine.Invoke(4077972, method, this, null);
        }
    }
    public void Update(ILicense license, LicenseTrackingInfo entry)
    {
        MethodBase method = MethodBase.GetCurrentMethod();
        var args = new object[]{
            license,
            entry
        };
        VirtualMachine.Invoke(4077237, method, this, args);
    }
    /// <summary>
    /// The license and entry default to null, so an exception can be recorded on its own.
    /// </summary>
    public void Update(Exception exception, ILicense license = null, LicenseTrackingInfo entry = null)
    {
        var args = new object[]{
            exception,
            license,
            entry
        };
        VirtualMachine.Invoke(4065983, null, this, args);
    }
    private void Merge(LicenseTrackingInfo entry, LicenseTrackingInfo trackedEntry)
    {
        MethodBase method = MethodBase.GetCurrentMethod();
        var args = new object[]{
            entry,
            trackedEntry
        };
        VirtualMachine.Invoke(4066954, method, this, args);
    }
}
