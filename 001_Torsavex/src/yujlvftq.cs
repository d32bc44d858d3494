/*
 * Provides the shared base for report collectors: each subclass is built around a yujlvfva report,
 * fills it in yucethck, and stores failures as yujlvfva entries in its own error list. vgveysdu
 * turns an exception into such an entry, and vgveysdt later attaches the list to a target only if
 * it holds any. vgveysdw runs a text query built from property names and a source, then turns each
 * non-empty result row into one yujlvfva.
 */
using System;
using System.Collections.Generic;

internal abstract class yujlvftq : yujlvftu
{
    private yujlvfva report;
    /// <summary>
    /// Created once in the constructor and never replaced; lrlebnko hands out this same list, so
    /// additions made through it are seen by vgveysdt.
    /// </summary>
    private readonly List<yujlvfva> errors;

    public List<yujlvfva> lrlebnko
    {
        get
        {
            return this.errors;
        }
    }

    public yujlvfva lrlebnkp
    {
        get
        {
            return this.report;
        }
    }

    public yujlvftq(yujlvfva report)
    {
        this.report = report;
        this.errors = new List<yujlvfva>();
    }

    public abstract void yucethck();

    protected void vgveysdt(yujlvfva target)
    {
        // With no recorded errors the target gets no error entry at all, not an empty list.
        if (this.lrlebnko.Count != 0)
        {
            target.iakkdeee(yujlvgfv.wlwbpyjg("", 0xE949), this.lrlebnko);
        }
    }

    protected void vgveysdu(Exception exception)
    {
        try
        {
            // The catch means a failure while converting the exception is dropped, so recording an
            // error can never throw out of a collector.
            this.lrlebnko.Add(yujlvfvi.pvusfnjo(exception, false, true));
        }
        catch (Exception)
        {
        }
    }

    protected virtual List<yujlvfva> vgveysdw(string[] properties, string source)
    {
        List<yujlvfva> list = new List<yujlvfva>();
        // The query text is joined in this order: a prefix, the property names joined by a
        // separator, a middle part, then source.
        using (IEnumerator<Dictionary<string, object>> enumerator = yujlvfvx.qywmgpcv(yujlvgfv.wlwbpyjg("", 0xEA47) + string.Join(yujlvgfv.wlwbpyjg("", 0xF112), properties) + yujlvgfv.wlwbpyjg("", 0xF89F) + source).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Dictionary<string, object> current = enumerator.Current;
                // Null or empty rows are skipped, so they add no blank items to the result.
                if (current == null || current.Count == 0)
                {
                    continue;
                }
                yujlvfva item = new yujlvfva();
                for (int i = 0; i < properties.Length; i++)
                {
                    string name = properties[i];
                    object value;
                    // A property missing from a row is left out of the item rather than stored as
                    // null.
                    if (current.TryGetValue(name, out value))
                    {
                        item.iakkdeed(yujlvfvi.pvusfniz(name), value);
                    }
                }
                list.Add(item);
            }
        }
        return list;
    }
}
