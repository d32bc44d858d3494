using System;
using System.Collections.Generic;

/// <summary>
/// Base class of the report sections.
/// </summary>
internal abstract class ReporterBase : ReportingContext
{
    private PropertyCollection _report;
    private readonly List<PropertyCollection> _children;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="report">Report to populate.</param>
    public ReporterBase(PropertyCollection report)
    {
        _report = report;
        _children = new List<PropertyCollection>();
    }

    /// <summary>
    /// Populates the report.
    /// </summary>
    public abstract void WriteReport();

    /// <summary>
    /// Child entries collected while writing the report.
    /// </summary>
    public List<PropertyCollection> Children
    {
        get
        {
            return _children;
        }
    }

    /// <summary>
    /// The report being populated.
    /// </summary>
    public PropertyCollection Report
    {
        get
        {
            return _report;
        }
    }

    /// <summary>
    /// Adds the collected child entries to the given target.
    /// </summary>
    /// <param name="target">Target collection.</param>
    protected void AttachChildren(PropertyCollection target)
    {
        // The Errors key is written only when at least one exception was recorded, so a clean run
        // adds no empty list.
        if (Children.Count != 0)
        {
            // The live Children list is attached, so entries added later also show up under
            // Errors.
            target.AddProperty("Errors", Children);
        }
    }

    /// <summary>
    /// Records an exception as a child entry.
    /// </summary>
    /// <param name="ex">The exception.</param>
    protected void AddException(Exception ex)
    {
        try
        {
            // A failure while building the exception report is ignored, so recording an error
            // never throws to the caller.
            Children.Add(DataHelpers.BuildExceptionReport(ex, false, true));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Queries the given properties of all instances of a management class.
    /// </summary>
    /// <param name="properties">Property names.</param>
    /// <param name="className">Management class name.</param>
    /// <returns>One collection per instance.</returns>
    protected virtual List<PropertyCollection> QueryInventory(string[] properties, string className)
    {
        var result = new List<PropertyCollection>();
        // The property names and class name are joined straight into the query text, for example
        // "SELECT Model, Name FROM Win32_ComputerSystem".
        foreach (var item in WmiQuery.QueryAllProperties("SELECT " + string.Join(", ", properties) + " FROM " + className))
        {
            IDictionary<string, object> values = item;
            // Instances that come back null or with no properties are skipped and add no entry.
            if (values == null || values.Count == 0)
            {
                continue;
            }

            var entry = new PropertyCollection();
            for (int i = 0; i < properties.Length; i++)
            {
                var name = properties[i];
                object value;
                // Only requested properties present in the result are copied, with the first
                // letter lowered, so "MACAddress" becomes "mACAddress".
                if (values.TryGetValue(name, out value))
                {
                    entry.AddIfNotEmpty(DataHelpers.LowerFirstLetter(name), value);
                }
            }

            result.Add(entry);
        }

        return result;
    }
}
