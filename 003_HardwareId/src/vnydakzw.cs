/*
 * Overrides vnydakui's stexhfed to return the first positive value that stexhfec parses from one
 * field of vnydakzr rows, and otherwise falls back to the base result.
 */
using System;

internal sealed class vnydakzw : vnydakui
{
    /// <inheritdoc/>
    protected override int stexhfed()
    {
        try
        {
            foreach (var item in vnydakzr.eahcnrmi(vnydalay.kaikkoud("", 58137)))
            {
                if (item.TryGetValue(vnydalay.kaikkoud("", 61506), out var value))
                {
                    // Non-positive results are skipped so a later row can still supply a value;
                    // any exception stops the scan and the base result is used.
                    var speed = stexhfec(Convert.ToString(value));
                    if (speed <= 0) continue;
                    return speed;
                }
            }
        }
        catch (Exception)
        {
        }

        return base.stexhfed();
    }
}
