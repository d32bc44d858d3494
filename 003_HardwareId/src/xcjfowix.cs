/*
 * Collects hardware serial numbers from WMI. One property reads BIOS serials as joined strings,
 * and the other reads enclosure serial numbers and asset tags from per-object property
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Management;

// ReSharper disable once CheckNamespace
internal sealed class xcjfowix : xcjfowci
{
    /// <exception cref="PlatformNotSupportedException"><see cref="ManagementException" /></exception>
    /// <exception cref="PlatformNotSupportedException">WMI Exception</exception>
    /// <exception cref="ManagementException">An error occurred while querying for WMI data.</exception>
    public IEnumerable<string> xuaxyiin => xcjfowiv.gxyaaaiz("SELECT SerialNumber FROM Win32_BIOS", "SerialNumber");

    /// <exception cref="PlatformNotSupportedException">.NET Exception</exception>
    public IEnumerable<string> xuaxyiio
    {
        get
        {
            var serials = new List<string>();
            // The enumerator is driven by hand, and the finally block disposes it, which also ends
            // the iterator and frees its WMI searcher and collection.
            var enumerator = xcjfowiv
                .gxyaaaja("SELECT SerialNumber, SMBIOSAssetTag FROM Win32_SystemEnclosure").GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    foreach (var enclosure in enumerator.Current.Values)
                    {
                        // Array-valued properties add each element, and single values are cast to
                        // string, so each enclosure adds both its serial and its asset tag when
                        // they are present.
                        if (enclosure is Array)
                            serials.AddRange((string[]) enclosure);
                        else
                            serials.Add((string) enclosure);
                    }
                }
            }
            finally
            {
                if (enumerator is not null)
                    enumerator.Dispose();
            }

            // Unlike the BIOS list, empty strings and duplicates are not filtered here.
            return serials;
        }
    }
}
