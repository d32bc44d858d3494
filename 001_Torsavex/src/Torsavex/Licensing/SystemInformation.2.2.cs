/*
 * Gathers a machine description for licensing: OS, name, hardware identifiers, memory, processor
 * details and network cards. Most values come from WMI rows, either through SystemQuery.Query or
 * through lmsfgguw, and each property takes a column from the first row. Processor features come
 * from CPUID register bits on x86 and x64. ProcessorId is built from those features. Nothing is
 * cached, so every property read runs its query again. One shared instance is exposed through
 * Instance.
 */
#pragma warning disable
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Linq;

using static Torsavex.Licensing.WindowsNative.MSVCRT;
using static Torsavex.Licensing.WindowsNative.Shlwapi;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	internal sealed class SystemInformation : ISystemInformation
    {
        /// <summary>
        /// Created once in the static constructor, so every caller shares this object.
        /// </summary>
        public static readonly ISystemInformation Instance;

        static SystemInformation()
        {
            Instance = new SystemInformation();
        }

        public string OperatingSystem => Environment.OSVersion.VersionString;

        public string SystemName => Environment.MachineName;

        /// <summary>
        /// Takes the UUID column of the first row; no rows, or a value that is not a string, gives
        /// null.
        /// </summary>
        public string SystemUuid => SystemQuery.Query("SELECT UUID FROM Win32_ComputerSystemProduct").Select(row => row["UUID"]).FirstOrDefault() as string;

        /// <summary>
        /// Uses the same first-row pattern as SystemUuid, with the query and column names held in
        /// stored strings.
        /// </summary>
        public string SystemManufacturer => SystemQuery.Query(lmsfghmz.obehuwys(5113)).Select(row => row[lmsfghmz.obehuwys(4872)]).FirstOrDefault() as string;

        public string SystemProductName => SystemQuery.Query(lmsfghmz.obehuwys(5117)).Select(row => row[lmsfghmz.obehuwys(4957)]).FirstOrDefault() as string;

        public long TotalPhysicalMemory => lmsfggzk.ahoktrdz;

        public long CurrentMemoryUsage => lmsfggzk.ahoktrea;

        public int ProcessorCount => lmsfghnt.obehuwyw(Environment.ProcessorCount);

        public int LogicalProcessorCount
        {
            get
            {
                try
                {
                    // Sums one column over all rows, so two rows of 8 give 16; any failure,
                    // including a value that does not unbox to int, falls back to ProcessorCount.
                    return lmsfgguw.suasghda().Sum(row => (int)row[lmsfghmz.obehuwys(4900)]);
                }
                catch
                {
                    return ProcessorCount;
                }
            }
        }

        /// <summary>
        /// Built from ProcessorFeatures, so it is empty off x86 and x64; kept entries are joined
        /// with a stored separator string.
        /// </summary>
        public string ProcessorId => string.Join(
            lmsfghmz.obehuwys(4989),
            ProcessorFeatures.Where(feature =>
            {
                // Keeps entries with the first prefix, or entries with the second prefix that have
                // a space at index 6 or later.
                return feature.StartsWith(lmsfghmz.obehuwys(4853), StringComparison.Ordinal) ||
                    (feature.StartsWith(lmsfghmz.obehuwys(5126), StringComparison.Ordinal) && feature.IndexOf(' ', 6) > 0);
            }).ToArray());

        public string ProcessorName
        {
            get
            {
                var res = lmsfgguw.suasghda()
                    .Select(row => row[lmsfghmz.obehuwys(5132)])
                    .FirstOrDefault() as string;

                // Null and empty both become null; any other name has surrounding whitespace
                // trimmed.
                if (string.IsNullOrEmpty(res))
                    return null;

                return res.Trim();
            }
        }

        public string ProcessorArchitecture => lmsfggzk.ahoktrem.AsString;

        public string ProcessorType => lmsfgguw.suasghda()
            .Select(row => row[lmsfghmz.obehuwys(5136)])
            .FirstOrDefault() as string;
        
        public string[] ProcessorFeatures
        {
            get
            {
                // CPUID exists only on x86 and x64, so other architectures report no features.
                if (!RuntimeInformation.ProcessArchitecture.EqualsAny(Architecture.X86, Architecture.X64))
                    return Array.Empty<string>();

                // A set, so an entry produced twice for the same name is kept once.
                var processorFeatures = new HashSet<string>();

                // Each result pairs a name with its four register values; one name is skipped.
                foreach (var (name, (eax, ebx, ecx, edx)) in __cpuid_feats().Where((pair) => pair.Name != lmsfghmz.obehuwys(4853)))
                {
                    // Each test masks a single bit; for example, eax = 0x01000001 adds "<name>
                    // eax.0" and "<name> eax.24" but not eax.23.
                    if (0b0000_0000_0000_0000_0000_0000_0000_0001 == (eax & 1)) processorFeatures.Add($"{name} eax.0");
                    if (0b0000_0001_0000_0000_0000_0000_0000_0000 == (eax & (1 << 24))) processorFeatures.Add($"{name} eax.24");
                    if (0b0000_0000_1000_0000_0000_0000_0000_0000 == (eax & (1 << 23))) processorFeatures.Add($"{name} eax.23");

                    if (0b0000_0000_1000_0000_0000_0000_0000_0000 == (ebx & (1 << 23))) processorFeatures.Add($"{name} ebx.23");
                    if (0b0000_0000_0000_0000_0000_0000_0000_0001 == (ebx & 1)) processorFeatures.Add($"{name} ebx.0");

                    if (0b0000_0000_0000_0000_1000_0000_0000_0000 == (ecx & (1 << 15))) processorFeatures.Add($"{name} ecx.15");
                    if (0b1000_0000_0000_0000_0000_0000_0000_0000 == (ecx & (1 << 31))) processorFeatures.Add($"{name} ecx.31");
                    if (0b0000_0000_0000_0000_0100_0000_0000_0000 == (ecx & (1 << 14))) processorFeatures.Add($"{name} ecx.14");
                    if (0b0000_0000_0000_0100_0000_0000_0000_0000 == (ecx & (1 << 18))) processorFeatures.Add($"{name} ecx.18");

                    if (0b0000_0000_0000_0000_0000_0000_0100_0000 == (edx & (1 << 6))) processorFeatures.Add($"{name} edx.6");
                    if (0b0000_0000_0000_0000_0000_0100_0000_0000 == (edx & (1 << 10))) processorFeatures.Add($"{name} edx.10");
                    if (0b0100_0000_0000_0000_0000_0000_0000_0000 == (edx & (1 << 30))) processorFeatures.Add($"{name} edx.30");
                }

                return processorFeatures.ToArray();
            }
        }

        public string[] EthernetCards
        {
            get
            {
                // Only interfaces typed as Ethernet are kept, so wireless and other kinds are left
                // out; PhysicalAddress.ToString gives the hex bytes with no separators.
                return (from ni in NetworkInterface.GetAllNetworkInterfaces()
                        where ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                        select ni.GetPhysicalAddress().ToString()).ToArray();
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                // Off Windows, an empty list is returned without querying.
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return new string[] { };

                // Rows whose value is not a string give null entries.
                return lmsfgguw.suasgcds()
                    .Select(row => row[lmsfghmz.obehuwys(4913)] as string).ToArray();
            }
        }

        public string MotherboardSerialNumber
        {
            // Takes a column from the first row; no rows or a value that is not a string gives
            // null.
            get => SystemQuery.Query(lmsfghmz.obehuwys(5182)).Select(row => row[lmsfghmz.obehuwys(5019)]).FirstOrDefault() as string;
        }

        public string BiosSerialNumber
        {
            // Takes a column from the first row, as MotherboardSerialNumber does.
            get => SystemQuery.Query(lmsfghmz.obehuwys(5188)).Select(row => row[lmsfghmz.obehuwys(5045)]).FirstOrDefault() as string;
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                // A new dictionary is built on each read from the shared Instance, so every value
                // is queried again at that moment.
                var res = new Dictionary<string, object>()
                {
                    { lmsfghmz.obehuwys(5689), SystemInformation.Instance.OperatingSystem },
                    { lmsfghmz.obehuwys(5701), SystemInformation.Instance.CurrentMemoryUsage },

                    { lmsfghmz.obehuwys(5711), SystemInformation.Instance.ProcessorCount },
                    { lmsfghmz.obehuwys(5734), SystemInformation.Instance.ProcessorName },
                    { lmsfghmz.obehuwys(5721), SystemInformation.Instance.ProcessorType },
                };

                return res;
            }
        }
    }
}
