/*
 * Offers two helpers. One hashes a value and its parts with SHA-256 and returns the hex digest
 * reshaped into segments. The other runs a WMI query and streams each result object as a
 * dictionary of property name to value.
 */
#pragma warning disable
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal static class SystemQuery
    {
        public static string[] HashSegments(string value, params string[] parts)
        { 
            // Value and parts are joined with the same separator, so ("a", "b") hashes "a",
            // separator, "b"; with no parts, a trailing separator remains.
            var text = value + lmsfghmz.obehuwys(4989) + string.Join(lmsfghmz.obehuwys(4989), parts);

            using var provider = new System.Security.Cryptography.SHA256CryptoServiceProvider();
            // BitConverter.ToString renders the 32 hash bytes as uppercase hex pairs joined by
            // hyphens, which the next line reshapes.
            var hash = BitConverter.ToString(provider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)));

            // One character is removed and the result is split on another, both taken from stored
            // values.
            return hash.Replace(lmsfghna.obehuwyw(62).ToString(), string.Empty).Split((char)lmsfghna.obehuwyw(59));
        }

        /// <summary>
        /// An iterator: no query runs until enumeration, and the searcher, collection and
        /// enumerator are disposed when enumeration ends or is abandoned.
        /// </summary>
        public static IEnumerable<Dictionary<string, object>> Query(string query)
        {
            using (var mos = new System.Management.ManagementObjectSearcher(query))
            using (var moc = mos.Get())
            using (var mose = moc.GetEnumerator())
                while (mose.MoveNext())
                {
                    var mo = mose.Current;

                    // Each object becomes a new dictionary, so callers may change it freely.
                    var res = new Dictionary<string, object>();

                    foreach (var pdata in mo.Properties)
                    {
                        res[pdata.Name] = pdata.Value;
                    }

                    yield return res;
                }
        }
    }
}
