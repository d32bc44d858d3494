/*
 * Builds a WQL select from a source and a property list, runs it through WmiCommand, and parses
 * each output line that matches a key/value pattern into trimmed strings. The two entry points
 * differ only in their handler. ExecuteWql collects the values of the requested properties in
 * output order. ExecuteWqlWithCache fills a dictionary in which a later duplicate key overwrites
 * an earlier one. Failures are traced, and callers keep whatever was gathered before the failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;

namespace Torsavex.Licensing
{
    partial class SystemInformation
    {
        private static string[] ExecuteWql(string query, params string[] properties)
        {
            var values = new List<string>();

            ExecuteWqlCore(query, properties, (key, value) =>
            {
                // The filter uses the caller's own array, so if none were given nothing is kept,
                // even though the query selected the default property.
                if (properties.Contains(key))
                {
                    values.Add((string)value);
                }
            });

            return values.ToArray();
        }

        private static Dictionary<string, object> ExecuteWqlWithCache(string query, params string[] properties)
        {
            var cache = new Dictionary<string, object>();

            ExecuteWqlCore(query, properties, (key, value) => cache[key] = value);

            return cache;
        }

        private static void ExecuteWqlCore(string query, string[] properties, Action<string, object> handler)
        {
            if (properties is null || properties.Length == 0)
            {
                properties = new[] { Properties.Resources.StandardIdentity_Value };
            }

            var wqlQuery = String.Format(Properties.Resources.WqlFormat_Select_Properties_From_Source, query, String.Join(Properties.Resources.CommaText, properties));
            try
            {
                // Splitting on '\n' can leave a trailing '\r' on each line, and Trim removes it
                // from any captured group that contains it.
                var lines = WmiCommand.Execute(wqlQuery, 10000).Split('\n');
                for (var i = 0; i < lines.Length; i++)
                {
                    var match = Regex.Match(lines[i], Properties.Resources.RegEx_Wql_PropertyValuePair);
                    if (match.Success)
                    {
                        var key = Trim(match.Groups[1].Value);
                        var value = Trim(match.Groups[2].Value);

                        // Pairs with an empty key or value after trimming are dropped, which is
                        // why missing WMI values appear as absent keys.
                        if (!String.IsNullOrEmpty(key) &&
                            !String.IsNullOrEmpty(value))
                        {
                            handler(key, value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(Properties.Resources.Error_Wql_QueryFailed, ex.ToString());
            }
        }
    }
}
