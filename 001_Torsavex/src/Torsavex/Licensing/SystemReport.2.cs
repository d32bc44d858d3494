/*
 * Writes the environment section of the licensing report to the shared XmlWriter. It writes the
 * application name and version when an IEnvironmentInformation service is registered. It then
 * writes process bitness, debugger state and a loaded-modules report for the current process.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class SystemReport : ReportSection
    {
        private EnvironmentReportOptions environmentReportOptions;

        public SystemReport(XmlWriter writer, EnvironmentReportOptions environmentReportOptions) : base(writer)
        {
            this.environmentReportOptions = environmentReportOptions;
		}

        public override void PopulateEnvironment()
        {
            // The as-cast gives null both when no service exists and when the service has another
            // type, and in either case the application elements are omitted.
            var application = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
            if (application != null)
            {
                this.writer.WriteElement(Properties.Resources.Application_Name, application.ApplicationName);
                this.writer.WriteElement(Properties.Resources.Application_Version, application.ApplicationVersion);
            }

            this.writer.WriteElement(Properties.Resources.System_Is64BitProcess, Environment.Is64BitProcess);

			this.writer.WriteElement(Properties.Resources.Debugger_IsAttached, Debugger.IsAttached);

            var process = Process.GetCurrentProcess();
			// The CollectLoadeModules option is passed through to LoadedModulesReport.Create along
			// with the current process.
			this.writer.WriteElement(Properties.Resources.Process_Modules, LoadedModulesReport.Create(process, this.environmentReportOptions.CollectLoadeModules));
		}  
    }
}
