/*
 * Writes environment details into the owner Context when SendReport runs: the application name and
 * version if the license services supply an IEnvironmentInformation, whether a debugger is
 * attached, and process data built by ReportData.
 */
using System.Diagnostics;

namespace Torsavex.Licensing
{
    internal sealed class EnvironmentReport : Report
    {
        private EnvironmentReportOptions options;

        public EnvironmentReport(Context owner, EnvironmentReportOptions options)
            : base(owner)
        {
            this.options = options;
        }

        public override void SendReport()
        {
            IEnvironmentInformation info
                = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
            // With no environment service registered, the application fields are skipped, but the
            // debugger and process data are still set.
            if (info is not null)
            {
                this.Owner.SetText("report-application-name", info.ApplicationName);
                this.Owner.SetText("report-application-version", info.ApplicationVersion);
            }
            this.Owner.SetData("report-debugger-attached", Debugger.IsAttached);

            var process = Process.GetCurrentProcess();
            this.Owner.SetData("report-process", ReportData.GetInformationData(process, options.CollectLoadeModules));
        }
    }
}
