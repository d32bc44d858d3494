/*
 * Builds a report titled "License Report" from options that must be given. Build, the content
 * getter and the writers for license info, tracked items and environment all run through
 * VirtualMachine.Invoke.
 */
using System;
using Torsavex.Licensing;

internal sealed class LicenseReport : Report
{
    private LicenseReportOptions _options;
    private string _content;
    public override string Content => (string)VirtualMachine.Invoke(4079431, null, this, null);
    /// <summary>
    /// A null options value throws, so _options is always set after construction.
    /// </summary>
    public LicenseReport(LicenseReportOptions value) : base("License Report")
    {
        if (value == null)
            throw new ArgumentNullException("value");
        this._options = value;
    }
    public override void Build()
    {
        VirtualMachine.Invoke(4075690, null, this, null);
    }
    /// <summary>
    /// Unlike the other writers, this one returns a bool, cast from the result of the call.
    /// </summary>
    private bool WriteLicenseInfo(ReportSection section)
    {
        var args = new object[]{ section };
        return (bool)VirtualMachine.Invoke(4076523, null, this, args);
    }
    private void WriteTrackedItems(ReportSection section)
    {
        var args = new object[]{ section };
        VirtualMachine.Invoke(4076048, null, this, args);
    }
    private void WriteEnvironment(ReportSection section)
    {
        var args = new object[]{ section };
        VirtualMachine.Invoke(4076852, null, this, args);
    }
}
