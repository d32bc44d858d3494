using System;
using System.Diagnostics;
using Torsavex.Licensing;

/// <summary>
/// Environment information context.
/// </summary>
internal sealed class EnvironmentReporter : ReporterBase
{
    /// <summary>
    /// Read in WriteReport to decide whether loaded modules go into the process report.
    /// </summary>
    private EnvironmentReportOptions _flags;

    /// <summary>
    /// Creates a new instance of the environment context.
    /// </summary>
    /// <param name="c">Report to populate.</param>
    /// <param name="f">Report options.</param>
    public EnvironmentReporter(PropertyCollection c, EnvironmentReportOptions f)
        : base(c)
    {
        _flags = f;
    }

    /// <summary>
    /// Populates the environment report with general information.
    /// </summary>
    public override void WriteReport()
    {
        // Populate.
        var a = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
        // The application name and version are added only when an IEnvironmentInformation service
        // is registered; otherwise those keys are missing from the report.
        if (a != null)
        {
            Report.AddString("Application", a.ApplicationName);
            Report.AddString("ApplicationVersion", a.ApplicationVersion);
        }

        // Check for 64 bit environment.
        Report.AddProperty("Using64Bit", Environment.Is64BitProcess);

        // Check for a debugger.
        Report.AddProperty("Debug", Debugger.IsAttached);

        // Get the current process.
        var p = Process.GetCurrentProcess();

        // Populate properties.
        Report.AddProperty("Process", DataHelpers.BuildProcessReport(p, _flags.CollectLoadeModules));
    }
}
