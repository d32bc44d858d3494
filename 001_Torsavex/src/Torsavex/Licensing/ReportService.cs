/*
 * Collectors gather details about the machine and the running program into a shared Report tree:
 * each one receives the Report to fill in its constructor, and Collect writes entries into it.
 * ReportCollector builds a nested environment report from sections that its options switch on, one
 * at a time. Each section's exceptions are recorded through AddError rather than thrown. SetErrors
 * then attaches those errors and the entries are sorted before the nested report is stored.
 * DiskReportCollector lists drives, and DisplayReportCollector copies display properties from a
 * registered service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.IO;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Holds the target report and an error list shared by the helper methods; derived classes put
    /// their work in Collect.
    /// </summary>
    internal abstract class ReportCollectorBase : IReportCollector
    {
        protected ReportCollectorBase(Report report)
        {
            _report = report;
            _errors = new List<Report>();
        }

        public List<Report> Errors { get { return this._errors; } }

        public Report Report { get { return this._report; } }

        /// <summary>
        /// Adds an Errors entry only when at least one error was recorded, so a run with no
        /// failures leaves no Errors entry at all.
        /// </summary>
        protected void SetErrors(Report report)
        {
            if (this.Errors.Count > 0)
            {
                report.SetValue("Errors", this.Errors);
            }
        }

        /// <summary>
        /// Any exception thrown while converting or storing the error is swallowed, so recording a
        /// failure cannot itself make a collector throw.
        /// </summary>
        protected void AddError(Exception ex)
        {
            try
            {
                this.Errors.Add(ReportHelper.ToReport(ex, false, true));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the query text by joining the keys, so keys {"Name","Size"} with command
        /// "Win32_LogicalDisk" give "SELECT Name,Size FROM Win32_LogicalDisk"; each non-empty row
        /// becomes one Report whose entry names pass through ReportHelper.ToJson.
        /// </summary>
        protected virtual List<Report> ToList(string[] keys, string command)
        {
            var reports = new List<Report>();
            var dataset = LicenseHelper.WmiQuery("SELECT " + string.Join(",", keys) + " FROM " + command);
            foreach (var item in dataset)
            {
                if (item == null || item.Count == 0) continue;
                var report = new Report();
                foreach (var key in keys)
                {
                    object value;
                    // A key missing from a row is left out of that row's report instead of being
                    // stored as an empty value.
                    if (item.TryGetValue(key, out value))
                    {
                        report.AddValue(ReportHelper.ToJson(key), value);
                    }
                }
                reports.Add(report);
            }
            return reports;
        }

        public abstract void Collect();
        private readonly Report _report;
        private readonly List<Report> _errors;
    }

    internal sealed class DiskReportCollector : ReportCollectorBase
    {
        public DiskReportCollector(Report report) : base(report)
        { }

        /// <summary>
        /// Each drive is read inside its own try, so a drive that throws is dropped from the list
        /// while the other drives are still reported.
        /// </summary>
        public override void Collect()
        {
            var drives = DriveInfo.GetDrives();
            var main = new List<Report>();
            for (var index = 0; index < drives.Length; index++)
            {
                var drv = drives[index];
                try
                {
                    var item = new Report();
                    item.SetValue("Name", drv.Name);
                    item.SetValue("DriveType", drv.DriveType.ToString());
                    item.SetValue("IsReady", (object)drv.IsReady);
                    // Label, format and size properties are read only for ready drives, because
                    // DriveInfo throws for these on a drive that is not ready.
                    if (drv.IsReady)
                    {
                        item.SetValue("VolumeLabel", drv.VolumeLabel);
                        item.SetValue("DriveFormat", drv.DriveFormat);
                        item.SetValue("AvailableFreeSpace", (object)drv.AvailableFreeSpace);
                        item.SetValue("TotalFreeSpace", (object)drv.TotalFreeSpace);
                        item.SetValue("TotalSize", (object)drv.TotalSize);
                    }
                    main.Add(item);
                }
                catch (System.Exception)
                {
                }
            }
            Report.AddValue("DriveInformation", main);
        }
    }

    internal sealed class DisplayReportCollector : ReportCollectorBase
    {
        public DisplayReportCollector(Report report) : base(report)
        {
        }

        public override void Collect()
        {
            var sysinfo = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
            // If no display service is registered, the method returns without writing anything.
            if (sysinfo == null) return;
            Report.SetValue("DisplayProperties", sysinfo.DisplayProperties);
        }
    }

    internal sealed class ReportCollector : ReportCollectorBase
    {
        private Torsavex.Licensing.EnvironmentReportOptions _options;
        private IEnvironmentInformation _enviroment;
        public ReportCollector(Report report, Torsavex.Licensing.EnvironmentReportOptions options) : base(report)
        {
            this._options = options;
        }

        public override void Collect()
        {
            // With no options, nothing is written, not even an empty environment entry.
            if (this._options == null) return;
            this._enviroment = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
            var main = new Report();
            this.AddApplicaiontInformation(main);
            this.AddVirtualMachineInformation(main);
            this.AddLoadedAssemblies(main);
            this.AddEnvironmentVariables(main);
            this.AddProcessInformation(main);
            // Must run after every section so that errors recorded by any of them are included;
            // sorting comes last so the Errors entry is ordered too.
            this.SetErrors(main);
            main.Entries.Sort(CompareEntries);
            Report.SetValue("EnvironmnetInformation", main);
        }

        /// <summary>
        /// Sorts entries whose values are not ReportNode first, then list nodes before report
        /// nodes, with ties broken by name. For example, IsVirtualEnvironment (a bool), Processes
        /// (a list) and EnvironmentVariables (a report) end up in that order.
        /// </summary>
        private static int CompareEntries(ReportEntry x, ReportEntry y)
        {
            var left = x.Value as ReportNode;
            var right = y.Value as ReportNode;
            if (left == null && right == null) return string.Compare(x.Name, y.Name);
            if (left == null) return -1;
            if (right == null) return 1;
            if (left.IsList && right.IsReport) return -1;
            if (left.IsReport && right.IsList) return 1;
            return string.Compare(x.Name, y.Name);
        }

        private void AddApplicaiontInformation(Report main)
        {
            if (this._options.CollectApplicationInformation == false) return;
            try
            {
                var collector = new ApplicationReportCollector(main, this._options);
                collector.Collect();
            }
            catch (Exception ex)
            {
                this.AddError(ex);
            }

        }

        private void AddVirtualMachineInformation(Report main)
        {
            if (this._options.CollectVirtualMachineInformation == false) return;
            // A missing environment service skips this section without recording an error.
            if (this._enviroment == null) return;

            try
            {
                main.SetValue("IsVirtualEnvironment", (object)this._enviroment.IsVirtualEnvironment);
                main.SetString("VirtualEnvironment", this._enviroment.VirtualEnvironment);
                main.SetValue("IsSystemClockRollback", (object)this._enviroment.IsSystemClockRollback);
            }
            catch (Exception ex)
            {
                this.AddError(ex);
            }
        }

        private void AddEnvironmentVariables(Report main)
        {
            if (this._options.CollectEnvironmentVariables == false) return;
            var includeNames = this._options.EnvironmentVariables;
            try
            {
                var environmentVariableItem = new Report();
                var entries = Environment.GetEnvironmentVariables();
                foreach (System.Collections.DictionaryEntry entry in entries)
                {
                    var key = (string)entry.Key;
                    // Only variables whose names match the configured include list are copied,
                    // using a case-insensitive comparison.
                    if (ReportHelper.ContainString(includeNames, key, StringComparison.OrdinalIgnoreCase))
                    {
                        environmentVariableItem.AddEntry(key, entry.Value);
                    }
                }
                // Runs only if enumeration finishes, so a failure leaves no EnvironmentVariables
                // entry at all, unlike the assembly and process sections.
                main.SetValue("EnvironmentVariables", environmentVariableItem);
            }
            catch (Exception ex)
            {
                this.AddError(ex);
            }
        }

        private void AddLoadedAssemblies(Report main)
        {
            if (this._options.CollectLoadedAssemblies == false) return;
            var loadedAssemblyItems = new ReportList();
            var includeNames = this._options.AssemblyNames;
            try
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (var index = 0; index < assemblies.Length; index++)
                {
                    var assembly = assemblies[index];
                    // Matching is done against the full assembly name, which includes version and
                    // culture, not against the simple name.
                    if (ReportHelper.ContainString(includeNames, assembly.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        loadedAssemblyItems.Add(ReportHelper.ToReport(assembly));
                    }
                }

            }
            catch (Exception ex)
            {
                this.AddError(ex);
            }

            // Runs even after an exception, so the entry holds whatever assemblies were added
            // before the failure.
            main.SetValue("LoadedAssemblies", loadedAssemblyItems);
        }

        private void AddProcessInformation(Report main)
        {
            if (this._options.CollectProcessInformation == false) return;
            var loadedProcessItems = new ReportList();
            var includeNames = this._options.ProcessNames;
            try
            {
                var loaded = Process.GetProcesses();
                for (var index = 0; index < loaded.Length; index++)
                {
                    var process = loaded[index];
                    // A failure on one process skips only that process and is not added to Errors.
                    try
                    {
                        if (ReportHelper.ContainString(includeNames, process.ProcessName, StringComparison.OrdinalIgnoreCase))
                        {
                            loadedProcessItems.Add(ReportHelper.ToReport(process, false));
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the process enumeration itself; the partly filled list is
                // still stored below.
                this.AddError(ex);
            }
            main.SetValue("Processes", loadedProcessItems);
        }

    }
}
