/*
 * Queries the operating-system WMI class for a fixed set of properties and renames items in the
 * first result row. It then attaches that row to the target under "System", together with a 64-bit
 * flag. Nothing is added when the query returns no rows.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing;

internal sealed class OperatingSystemCollector : ReportCollector
{
    public OperatingSystemCollector(ReportNode target)
        : base(target)
    {
    }

    public override void Collect()
    {
        string[] keys = new string[9] { "PlatformID", "ProductType", "ServicePackMajorVersion", "ServicePackMinorVersion", "SuiteMask", "VersionString", "Version.Major", "Version.Minor", "Version.Build" };
        List<ReportNode> list = QueryWmi(keys, "OperatingSystem");
        if (list.Count <= 0)
        {
            return;
        }

        // Only the first row is used, and any further rows are ignored.
        ReportNode node = list[0];
        ReportItem major = null;
        ReportItem minor = null;
        foreach (ReportItem item in node.Items)
        {
            if (item.Name == "VersionString")
            {
                item.Name = "Version";
                continue;
            }

            if (item.Name.StartsWith("Version."))
            {
                item.Name = ReportFormatter.ToDisplayName(item.Name.Substring(2));
                continue;
            }

            if (item.Name == "Major")
            {
                major = item;
                continue;
            }

            if (item.Name == "Minor")
            {
                minor = item;
            }
        }

        // A Major item becomes one combined Version string: values 10 and 0 give "10.0", and with
        // no Minor item the text is just "10".
        if (major != null)
        {
            major.Name = "Version";
            string text = Convert.ToString(major.Value);
            if (minor != null)
            {
                text = text + "." + Convert.ToString(minor.Value);
            }

            major.Value = text;
        }

        if (minor != null)
        {
            // The removal happens after the loop because Items is still being enumerated inside
            // it.
            node.Items.Remove(minor);
        }

        // This value comes from the .NET runtime rather than from the WMI row.
        node.SetValue("Is64BitOperatingSystem", Environment.Is64BitOperatingSystem);
        Target.AddOrMerge("System", node);
    }
}
