/*
 * Builds a nested report about the running environment and attaches it to the parent builder under
 * the environment-info field. The report covers the user name, the application, virtual-machine
 * and clock-rollback facts from a looked-up service, loaded assemblies, environment variables and
 * processes. Initialize fills one fresh builder by calling each section method in a fixed order,
 * and each method checks its own option flag first. Each section catches its own exceptions and
 * passes them to ReportWarning, so a failing section does not stop the ones after it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class EnvironmentBuilder : DataBuilder
    {
        /// <summary>
        /// Every section method reads its flag and name filters from here; a null value disables
        /// the whole report.
        /// </summary>
        readonly EnvironmentReportOptions _options;
        /// <summary>
        /// Set in Initialize through an as-cast, so it stays null when the service is absent or of
        /// another type.
        /// </summary>
        IEnvironmentInformation _ei;

        public EnvironmentBuilder(DataFieldBuilder parent, EnvironmentReportOptions options) : base(parent)
        {
            _options = options;
        }
        public override void Initialize()
        {
            // With no options, no service lookup happens and nothing is added to the parent.
            if (_options == null) return;
            _ei = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;

            // Sections go into a separate builder, and CompleteData runs before it is attached, so
            // the parent receives only the finished set.
            DataFieldBuilder builder = new DataFieldBuilder();
            AddUserInformation(builder);
            AddApplicationInformation(builder);
            AddComputerInformation(builder);
            AddLoadedAssemblies(builder);
            AddEnvironmentVariables(builder);
            AddProcessInformation(builder);
            CompleteData(builder);
            Parent.AddField(Constants.Fld_EnvironmentInfo, builder);
        }

        void AddApplicationInformation(DataFieldBuilder builder)
        {
            if (!_options.CollectApplicationInformation) return;
            try
            {
                new ApplicationBuilder(builder, _options).Initialize();
            }
            catch (Exception ex)
            {
                ReportWarning(ex);
            }
        }
        void AddUserInformation(DataFieldBuilder builder)
        {
            if (!_options.CollectUserInformation) return;
            try
            {
                builder.AddField(Constants.Name_User, Environment.UserName);
            }
            catch (Exception ex)
            {
                ReportWarning(ex);
            }
        }
        void AddComputerInformation(DataFieldBuilder builder)
        {
            // Both the flag and the service found in Initialize are required; otherwise the three
            // fields are omitted.
            if (!(_options.CollectVirtualMachineInformation && _ei != null)) return;
            try
            {
                // These three fields share one try, so if a later property throws, the fields
                // already added stay and the rest are missing.
                builder.AddField(Constants.Name_IsVirtual, _ei.IsVirtualEnvironment);
                builder.AddField(Constants.Name_Environment, _ei.VirtualEnvironment);
                builder.AddField(Constants.Name_RolledbackClock, _ei.IsSystemClockRollback);
            }
            catch (Exception ex)
            {
                ReportWarning(ex);
            }
        }
        void AddEnvironmentVariables(DataFieldBuilder builder)
        {
            if (!_options.CollectEnvironmentVariables) return;
            List<String> names = _options.EnvironmentVariables;
            try
            {
                DataFieldBuilder envBuilder = new DataFieldBuilder();
                // A variable is copied only when EnsureContains on the configured names returns
                // true, compared ignoring case. The nested builder is attached only after the loop
                // completes, so an exception drops the whole variable section.
                foreach (System.Collections.DictionaryEntry ev in Environment.GetEnvironmentVariables())
                {
                    String name = (String)ev.Key;
                    if (!names.EnsureContains(name, StringComparison.OrdinalIgnoreCase)) continue;
                    envBuilder.AddField(name, ev.Value);
                }
                builder.AddField(Constants.Name_EnvironmentVariables, envBuilder);
            }
            catch (Exception ex)
            {
                ReportWarning(ex);
            }
        }
        void AddLoadedAssemblies(DataFieldBuilder builder)
        {
            if (!_options.CollectLoadedAssemblies) return;
            // The list is created outside the try, so if reading the third assembly throws, the
            // matches from the first two are still added below.
            List<InformationBuilder> list = new List<InformationBuilder>();
            List<String> names = _options.AssemblyNames;
            try
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (Int32 i = 0; i < assemblies.Length; i++)
                {
                    Assembly assembly = assemblies[i];
                    if (!names.EnsureContains(assembly.FullName, StringComparison.OrdinalIgnoreCase)) continue;
                    list.Add(assembly.GetInformationBuilder());
                }
            }
            catch (Exception ex)
            {
                ReportWarning(ex);
            }
            // This runs even after a caught exception, so the field may hold a partial or empty
            // list.
            builder.AddField(Constants.Name_Assemblies, list);
        }
        void AddProcessInformation(DataFieldBuilder builder)
        {
            if (!_options.CollectProcessInformation) return;
            List<InformationBuilder> list = new List<InformationBuilder>();
            List<String> names = _options.ProcessNames;
            try
            {
                // If listing processes fails, a warning is reported and the empty list is still
                // added at the end.
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
                for (int i = 0; i < processes.Length; i++)
                {
                    System.Diagnostics.Process process = processes[i];
                    // A process that throws while its name or details are read is skipped without
                    // a warning, and the loop moves to the next one.
                    try
                    {
                        if (!names.EnsureContains(process.ProcessName, StringComparison.OrdinalIgnoreCase)) continue;
                        list.Add(process.GetInformationBuilder(false));
                    }
                    catch {
                        // problem accessing this process, skip it.
                    }
                }
            }
            catch (Exception ex)
            {
                ReportWarning(ex);
            }
            builder.AddField(Constants.Name_Processes, list);
        }
    }
}
