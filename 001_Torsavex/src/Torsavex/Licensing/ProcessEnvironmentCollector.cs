/*
 * Records facts about the running process into Node. When an IEnvironmentInformation service is
 * registered, it writes the application name and version. It also writes whether the process is
 * 64-bit, whether a debugger is attached, and a description of the current process, with loaded
 * modules included as the options decide.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Diagnostics;

    internal sealed class ProcessEnvironmentCollector : EnvironmentCollector
    {
        // Fields
        private Torsavex.Licensing.EnvironmentReportOptions options;

        public ProcessEnvironmentCollector(ReportNode node, Torsavex.Licensing.EnvironmentReportOptions options)
            : base(node)
        {
            this.options = options;
        }

        public override void Collect()
        {
            Process currentProcess = null;
            IEnvironmentInformation service = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
            // Without the service both application entries are omitted, and the remaining entries
            // are still written.
            if (service != null)
            {
                this.Node.SetString("2", service.ApplicationName);
                this.Node.SetString("2", service.ApplicationVersion);
            }
            this.Node.SetValue("2", Environment.Is64BitProcess);
            this.Node.SetValue("2", Debugger.IsAttached);
            currentProcess = Process.GetCurrentProcess();
            this.Node.SetValue("2", ReportHelper.DescribeProcess(currentProcess, this.options.CollectLoadeModules));
        }
    }
}
