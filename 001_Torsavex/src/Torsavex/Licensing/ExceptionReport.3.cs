/*
 * Builds a diagnostic report for one exception. Build creates a body node and fills it with custom
 * properties, the formatted exception, environment data and system data. It then nests that body
 * under an "Exception" item beneath a header that holds the licensing assembly, format version and
 * generation date. Each fill step swallows its own failures, so a report is still produced when a
 * section cannot be gathered. Content renders the node tree to text once and caches it until the
 * next Build, and Build must run first because the tree exists only after it.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing;

internal sealed class ExceptionReport : Report
{
    private string content;

    private ExceptionReportOptions options;

    private Exception exception;

    private ReportNode root;

    public Exception ReportedException => exception;

    public override string Content
    {
        get
        {
            if (content == null)
            {
                content = root.ToString();
            }

            return content;
        }
    }

    internal ReportNode Root => root;

    public ExceptionReport(Exception exception, ExceptionReportOptions options)
        : base("Exception")
    {
        if (exception == null)
        {
            throw new ArgumentNullException("exception");
        }

        this.exception = exception;
        // Missing options fall back to defaults, so later steps can read Formatted, System and
        // Environment without null checks.
        this.options = options ?? new ExceptionReportOptions();
    }

    public override void Build()
    {
        root = new ReportNode();
        root.Formatted = options.Formatted;
        // Clears the cached text so that Content re-renders the newly built tree.
        content = null;
        // This is set before CreateHeader runs, because CreateHeader reads Date for
        // GenerationDate.
        base.Date = DateTime.UtcNow;
        AddProperties();
        AddException();
        AddEnvironment();
        AddSystem();
        ReportNode header = CreateHeader();
        header.Add(new ReportItem("Exception", root));
        // From here on, Root and Content refer to the header, with the body nested inside it.
        root = header;
    }

    private ReportNode CreateHeader()
    {
        ReportNode obj = new ReportNode
        {
            Formatted = options.Formatted
        };
        obj.SetValue("LicensingAssembly", Licensing.AssemblyInfoString);
        obj.SetValue("FormatVersion", Report.FormatVersion);
        obj.SetValue("GenerationDate", base.Date ?? DateTime.UtcNow);
        return obj;
    }

    private void AddProperties()
    {
        try
        {
            Dictionary<string, object> properties = base.Properties;
            if (properties.Count != 0)
            {
                Root.SetValue("Properties", properties);
            }
        }
        catch
        {
        }
    }

    private void AddException()
    {
        Exception exception = ReportedException;
        if (exception == null)
        {
            return;
        }

        try
        {
            ReportNode value = ReportFormatter.FromException(exception, true, true);
            Root.SetValue("Exception", value);
        }
        catch
        {
        }
    }

    private void AddSystem()
    {
        try
        {
            new SystemCollector(Root, options.System).Collect();
        }
        catch
        {
        }
    }

    private void AddEnvironment()
    {
        try
        {
            new EnvironmentCollector(Root, options.Environment).Collect();
        }
        catch
        {
        }
    }
}
