/*
 * Answers the vnydakts queries by running lookups through vnydakzr. Depending on the property, it
 * returns the first value, a whole array, a summed or first numeric field, or a raw row. Every
 * lookup key and field name comes from vnydalay.kaikkoud with a numeric argument, so the
 * properties differ mainly in those arguments. String properties fall back to an empty string when
 * a lookup yields nothing, and the row-based numeric ones return 0 when there is no row or an
 * exception is thrown. Nothing is cached, so each property read runs its lookups again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class vnydakzv : vnydakts
{
    /// <summary>
    /// Shared instance exposed through the vnydakts interface; the class has no instance fields, so
    /// one instance can serve every caller.
    /// </summary>
    public static readonly vnydakts uwysihry = new vnydakzv();

    /// <inheritdoc cref="vnydakts.wokymdfr"/>
    public string wokymdfr => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 60433), vnydalay.kaikkoud("", 57734), vnydalay.kaikkoud("", 63024)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdfs"/>
    public string wokymdfs => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 60693), vnydalay.kaikkoud("", 58701)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdft"/>
    public string wokymdft => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 61983), vnydalay.kaikkoud("", 61555)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdfu"/>
    public string wokymdfu => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 59339), vnydalay.kaikkoud("", 58268)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdfv"/>
    public string wokymdfv => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 62957), vnydalay.kaikkoud("", 60430)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdfw"/>
    public long wokymdfw
    {
        get
        {
            try
            {
                // Adds one field from every returned row into a long; with no rows the total stays
                // 0.
                var rows = vnydakzr.eahcnrmi(vnydalay.kaikkoud("", 58166));
                long total = 0;
                foreach (var item in rows)
                {
                    // Convert.ToInt64 throws on text that is not a number, and the catch below
                    // then drops the partial total so the property returns 0.
                    total += Convert.ToInt64(item[vnydalay.kaikkoud("", 60337)]);
                }

                return total;
            }
            catch (Exception)
            {
            }

            return 0;
        }
    }
    /// <inheritdoc cref="vnydakts.wokymdfx"/>
    public long wokymdfx => (System.Diagnostics.Process.GetCurrentProcess()?.WorkingSet64 ?? Environment.WorkingSet);
    /// <inheritdoc cref="vnydakts.wokymdfy"/>
    public int wokymdfy
    {
        get
        {
            try
            {
                // Only the first row is used; FirstOrDefault gives 0 when there are no rows, and a
                // conversion failure ends in the catch, which also yields 0.
                return vnydakzr.eahcnrmi(vnydalay.kaikkoud("", 58229)).Select(row => Convert.ToInt32(row[vnydalay.kaikkoud("", 60992)])).FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return 0;
        }
    }
    /// <inheritdoc cref="vnydakts.wokymdfz"/>
    public int wokymdfz
    {
        get
        {
            try
            {
                // Same first-row rule as wokymdfy, with a different lookup and field.
                return vnydakzr.eahcnrmi(vnydalay.kaikkoud("", 59161)).Select(row => Convert.ToInt32(row[vnydalay.kaikkoud("", 61202)])).FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return 0;
        }
    }
    /// <inheritdoc cref="vnydakts.wokymdga"/>
    public string wokymdga => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 57811), vnydalay.kaikkoud("", 59877)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdgb"/>
    public string wokymdgb => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 63533), vnydalay.kaikkoud("", 59883)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdgc"/>
    public string wokymdgc => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 58414), vnydalay.kaikkoud("", 62676)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdgd"/>
    public string wokymdgd => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 62270), vnydalay.kaikkoud("", 57949)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdge"/>
    public string[] wokymdge => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 62718), vnydalay.kaikkoud("", 57589));
    /// <inheritdoc cref="vnydakts.wokymdgf"/>
    public string[] wokymdgf => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 58008), vnydalay.kaikkoud("", 61416));
    /// <inheritdoc cref="vnydakts.wokymdgg"/>
    public string[] wokymdgg
    {
        get
        {
            // A non-empty result from the first lookup is returned, and the row scan below is
            // skipped.
            var values = vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 61961), vnydalay.kaikkoud("", 61920));
            if (values.Length > 0) return values;

            // Fallback: take the root of the temp directory. For example, a temp path of
            // C:\Users\x\Temp\ gives root C:\, and after trimming separators C:, which is then
            // compared with the names in each row.
            var systemRoot = System.IO.Path.GetTempPath();
            if (systemRoot != null) systemRoot = System.IO.Path.GetPathRoot(systemRoot).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);

            var result = new List<string>();
            // Scans the rows and skips those without an id; a row with a name matching the root
            // ends the scan.
            foreach (var row in vnydakzr.eahcnrmi(vnydalay.kaikkoud("", 59592)))
            {
                var id = row[vnydalay.kaikkoud("", 60622)] as string;
                if (string.IsNullOrEmpty(id)) continue;

                var primaryName = row[vnydalay.kaikkoud("", 59143)] as string;
                var secondaryName = row[vnydalay.kaikkoud("", 59386)] as string;
                // The comparison ignores case, and a match on either name is enough; a null name
                // never equals a non-null root.
                if (string.Equals(secondaryName, systemRoot, StringComparison.OrdinalIgnoreCase) || string.Equals(primaryName, systemRoot, StringComparison.OrdinalIgnoreCase)) return new[]
                {
                    id
                };
                // When no row matches, the ids of every row that has one are returned in row
                // order.
                result.Add(id);
            }

            return result.ToArray();
        }
    }
    /// <inheritdoc cref="vnydakts.wokymdgh"/>
    public string wokymdgh => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 58051), vnydalay.kaikkoud("", 60024)).FirstOrDefault() ?? string.Empty;
    /// <inheritdoc cref="vnydakts.wokymdgi"/>
    public string wokymdgi => vnydakzr.eahcnrmh(vnydalay.kaikkoud("", 62403), vnydalay.kaikkoud("", 58587)).FirstOrDefault() ?? string.Empty;

    /// <inheritdoc />
    public System.Collections.Generic.IDictionary<string, object> wokymdgj
    {
        get
        {
            // Returns the first row as is, so the loop exits on its first pass.
            foreach (var row in vnydakzr.eahcnrmi(vnydalay.kaikkoud("", 61267)))
            {
                return row;
            }

            // With no rows a new empty dictionary is returned, so callers never get null from this
            // property.
            return new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
