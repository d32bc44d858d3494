/*
 * Builds a report titled "Exception Report" around one exception and a set of options. Build, the
 * Exception and Content getters and the section writers all run through VirtualMachine.Invoke,
 * with this instance as the target.
 */
using System;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class ExceptionReport : Report
{
    private ExceptionReportOptions _options;
    private Exception _exception;
    private string _content;
    public Exception Exception => (Exception)VirtualMachine.Invoke(4073251, null, this, null);
    public override string Content => (string)VirtualMachine.Invoke(4179315, null, this, null);
    /// <summary>
    /// A null exception throws. Null options are replaced by a new ExceptionReportOptions, so
    /// _options is never null once construction finishes.
    /// </summary>
    public ExceptionReport(Exception value, ExceptionReportOptions options) : base("Exception Report")
    {
        if (value == null)
            throw new ArgumentNullException("value");
        _exception = value;
        this._options = options ?? new ExceptionReportOptions();
    }
    public override void Build()
    {
        MethodBase method = MethodBase.GetCurrentMethod();
        VirtualMachine.Invoke(4078413, method, this, null);
    }
    /// <summary>
    /// Each writer passes its ReportSection as the only argument.
    /// </summary>
    private void WriteExceptionInfo(ReportSection section)
    {
        var args = new object[]{ section };
        VirtualMachine.Invoke(4079041, null, this, args);
    }
    private void WriteStackTrace(ReportSection section)
    {
        var args = new object[]{ section };
        VirtualMachine.Invoke(4078821, null, this, args);
    }
    private void WriteInnerExceptions(ReportSection section)
    {
        var args = new object[]{ section };
        VirtualMachine.Invoke(4079371, null, this, args);
    }
}
