/*
 * Overrides wwgupppf to take a count from rows of xcjfowiv.gxyaaaja, parsing one field with
 * wwgupppe. The first positive count wins. A missing field, counts of zero or less, or any
 * exception fall back to the base implementation.
 */
using System;

internal sealed class xcjfowja : xcjfowdk
{
    protected override int wwgupppf()
    {
        try
        {
            foreach (var row in xcjfowiv.gxyaaaja(xcjfowkc.mpsvpjxl("", 60799)))
            {
                if (row.TryGetValue(xcjfowkc.mpsvpjxl("", 62432), out var value))
                {
                    var count = wwgupppe(Convert.ToString(value));
                    if (count > 0)
                    {
                        return count;
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return base.wwgupppf();
    }
}
