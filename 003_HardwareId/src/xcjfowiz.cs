/*
 * Gathers machine values as strings, numbers, string arrays and one row dictionary, through the
 * shared instance in tmqwmfil. Most properties pass keys decoded by xcjfowkc.mpsvpjxl to
 * xcjfowiv.gxyaaaiz and keep the first element, or string.Empty. Others read rows from
 * xcjfowiv.gxyaaaja. Each get runs its lookup again, and nothing is cached.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

internal sealed class xcjfowiz : xcjfowcu
{
    /// <summary>
    /// Single shared instance; the class keeps no instance state, so one object serves every read.
    /// </summary>
    public static readonly xcjfowcu tmqwmfil = new xcjfowiz();

    /// <summary>
    /// A lookup with no results yields "" instead of throwing an index exception.
    /// </summary>
    private static string FirstOrEmpty(string[] values)
    {
        return values.Length == 0 ? string.Empty : values[0];
    }

    public string wyptfgfl => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 62799), xcjfowkc.mpsvpjxl("", 58485), xcjfowkc.mpsvpjxl("", 58899)));
    public string wyptfgfm => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 59217), xcjfowkc.mpsvpjxl("", 59137)));
    public string wyptfgfn => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 58964), xcjfowkc.mpsvpjxl("", 60843)));
    public string wyptfgfo => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 57347), xcjfowkc.mpsvpjxl("", 61470)));
    public string wyptfgfp => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 57944), xcjfowkc.mpsvpjxl("", 61691)));
    public long wyptfgfq
    {
        get
        {
            try
            {
                // Adds one numeric field over every row. Any exception while reading or converting
                // discards the partial total, and the getter returns 0.
                var rows = xcjfowiv.gxyaaaja(xcjfowkc.mpsvpjxl("", 59632));
                long total = 0;
                foreach (var row in rows)
                {
                    total += Convert.ToInt64(row[xcjfowkc.mpsvpjxl("", 60193)]);
                }
                return total;
            }
            catch (Exception)
            {
            }
            return 0;
        }
    }
    public long wyptfgfr
    {
        get
        {
            // Working set of the current process in bytes, or Environment.WorkingSet if the
            // process object is null.
            var process = Process.GetCurrentProcess();

            return process?.WorkingSet64 ?? Environment.WorkingSet;
        }
    }
    public int wyptfgfs
    {
        get
        {
            try
            {
                // Only the first row counts, because the loop returns on its first pass. No rows,
                // or a failed Int32 conversion, give 0.
                foreach (var row in xcjfowiv.gxyaaaja(xcjfowkc.mpsvpjxl("", 57460)))
                {
                    return Convert.ToInt32(row[xcjfowkc.mpsvpjxl("", 63674)]);
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }
    }
    public int wyptfgft
    {
        get
        {
            try
            {
                foreach (var row in xcjfowiv.gxyaaaja(xcjfowkc.mpsvpjxl("", 60313)))
                {
                    return Convert.ToInt32(row[xcjfowkc.mpsvpjxl("", 62796)]);
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }
    }
    public string wyptfgfu => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 58108), xcjfowkc.mpsvpjxl("", 63394)));
    public string wyptfgfv => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 61858), xcjfowkc.mpsvpjxl("", 62492)));
    public string wyptfgfw => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 61420), xcjfowkc.mpsvpjxl("", 57478)));
    public string wyptfgfx => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 58420), xcjfowkc.mpsvpjxl("", 59229)));
    /// <summary>
    /// Unlike the string properties, these return the whole array.
    /// </summary>
    public string[] wyptfgfy => xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 58578), xcjfowkc.mpsvpjxl("", 58268));
    public string[] wyptfgfz => xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 58686), xcjfowkc.mpsvpjxl("", 63588));
    public string[] wyptfgga
    {
        get
        {
            var values = xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 61047), xcjfowkc.mpsvpjxl("", 59783));
            // A non-empty direct lookup wins, and only an empty one leads to the row scan.
            if (values.Length > 0)
            {
                return values;
            }

            var systemRoot = System.IO.Path.GetTempPath();
            if (systemRoot != null)
            {
                systemRoot = System.IO.Path.GetPathRoot(systemRoot).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            }

            var result = new List<string>();

            foreach (var row in xcjfowiv.gxyaaaja(xcjfowkc.mpsvpjxl("", 57923)))
            {
                var serial = row.GetValueOrDefault(xcjfowkc.mpsvpjxl("", 63476)) as string;
                if (!string.IsNullOrEmpty(serial))
                {
                    var firstName = row.GetValueOrDefault(xcjfowkc.mpsvpjxl("", 60579)) as string;
                    var secondName = row.GetValueOrDefault(xcjfowkc.mpsvpjxl("", 59698)) as string;

                    // The first row with either name equal to that root, ignoring case, returns
                    // its serial alone and drops those collected so far. Otherwise every non-empty
                    // serial is kept in row order, and an empty array comes back when there is
                    // none.
                    if (string.Equals(firstName, systemRoot, System.StringComparison.OrdinalIgnoreCase) || string.Equals(secondName, systemRoot, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return new string[] { serial };
                    }

                    result.Add(serial);
                }
            }

            return result.ToArray();
        }
    }
    public string wyptfggb => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 57854), xcjfowkc.mpsvpjxl("", 62932)));
    public string wyptfggc => FirstOrEmpty(xcjfowiv.gxyaaaiz(xcjfowkc.mpsvpjxl("", 63442), xcjfowkc.mpsvpjxl("", 61714)));
    public IDictionary<string, object> wyptfggd
    {
        get
        {
            // First row as is, or a new empty dictionary; query exceptions are not caught here.
            foreach (var row in xcjfowiv.gxyaaaja(xcjfowkc.mpsvpjxl("", 60053)))
            {
                return row;
            }
            return new Dictionary<string, object>();
        }
    }
}
