/*
 * Overrides olufqlfd by reading rows from efcrdmdi.bdvogxef("UnmaskedBrightnessLuminanceData"). It
 * takes one keyed value per row, converts it to text and passes it through olufqlfc.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;

namespace Torsavex.Licensing
{
    [SupportedOSPlatform("Windows")]
    sealed class efcrdmdn : efcrdmax
    {
        protected override int olufqlfd()
        {
            try
            {
                IEnumerable<Dictionary<string, object>> source =
                    efcrdmdi.bdvogxef(
                        "UnmaskedBrightnessLuminanceData");
                foreach (Dictionary<string, object> dictionary in source)
                {
                    object obj;
                    if (dictionary.TryGetValue(
                        efcrdmng.cwdobbgf("", 60823), out obj))
                    {
                        int num = olufqlfc(Convert.ToString(obj));
                        // The first positive result wins; a result of zero or below moves on to
                        // the next row.
                        if (num > 0)
                        {
                            return num;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // If no row gives a positive value, or any exception is thrown, the base class result
            // is returned.
            return base.olufqlfd();
        }
    }
}
