/*
 * Collects process and application facts into the inherited Values collection when Collect runs.
 * The application name and version come from an optional environment information service, followed
 * by the debugger state and a description of the current process's modules, shaped by the options
 * given at construction.
 */
using Torsavex.Licensing;
using System.Net.NetworkInformation;

namespace Torsavex.Licensing
{
    internal sealed class EnvironmentReport : EnvironmentReportSection
    {
        private readonly Torsavex.Licensing.EnvironmentReportOptions Options;

        public EnvironmentReport(EnvironmentReporter Reporter, Torsavex.Licensing.EnvironmentReportOptions Options)
        : base(Reporter)
        {
            this.Options = Options;
        }

        public override void Collect()
        {
            // The service is looked up on every call. When none is registered, the two application
            // keys are left out of Values rather than added empty.
            Torsavex.Licensing.IEnvironmentInformation environmentInformation = global::Torsavex.Licensing.LicenseServices.Current.GetService(typeof(Torsavex.Licensing.IEnvironmentInformation)) as Torsavex.Licensing.IEnvironmentInformation;
            if (environmentInformation != null)
            {
                this.Values.AddString("ApplicationName", environmentInformation.ApplicationName);
                this.Values.AddString("ApplicationVersion", environmentInformation.ApplicationVersion);
            }
            this.Values.AddValue("IsDebuggerAttached", global::System.Diagnostics.Debugger.IsAttached);
            global::System.Diagnostics.Process currentProcess = global::System.Diagnostics.Process.GetCurrentProcess();
            this.Values.AddValue("LoadedModules", global::Torsavex.Licensing.ProcessUtility.DescribeModules(currentProcess, this.Options.CollectLoadeModules));
        }
    }
}
