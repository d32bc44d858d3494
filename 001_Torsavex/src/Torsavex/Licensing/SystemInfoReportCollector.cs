/*
 * Adds memory figures from the ISystemInformation service, then totals four memory counters over
 * every process returned by Process.GetProcesses. Without the service nothing is added at all, not
 * even the process totals.
 */
using System.Diagnostics;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Collector of system information.
    /// </summary>
    sealed class SystemInfoReportCollector : ReportCollector
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SystemInfoReportCollector(ReportMetadata meta) : base(meta)
        {
        }

        public override void Collect()
        {
            ISystemInformation systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
            if (systemInformation == null)
            {
                return;
            }
            meta.AddMeta("TotalPhysicalMemory", systemInformation.TotalPhysicalMemory);
            meta.AddMeta("CurrentMemoryUsage", systemInformation.CurrentMemoryUsage);

            // Totals start at zero, so if no process can be read, all four entries report zero.
            long workingSetSize = 0;
            long privateMemorySize = 0;
            long pagedMemorySize = 0;
            long pagedSystemMemorySize = 0;

            Process[] processes = Process.GetProcesses();

            // Iterate processes.
            for (int i = 0; i < processes.Length; i++)
            {
                Process process = processes[i];
                try
                {
                    // A process that exits or denies access can throw partway through, and the
                    // empty catch keeps the sums already added, so one process may count toward
                    // some totals but not others.
                    workingSetSize += process.WorkingSet64;
                    privateMemorySize += process.PrivateMemorySize64;
                    pagedMemorySize += process.PagedMemorySize64;
                    pagedSystemMemorySize += process.PagedSystemMemorySize64;
                }
                catch
                { }
            }

            meta.AddMeta("WorkingSetSize", workingSetSize);
            meta.AddMeta("PrivateMemorySize", privateMemorySize);
            meta.AddMeta("PagedMemorySize", pagedMemorySize);
            meta.AddMeta("PagedSystemMemorySize", pagedSystemMemorySize);
        }
    }
}
