using System;
using System.Collections.Generic;
using System.Management;

namespace HardwareId
{
    /// <summary>
    /// Repository that takes its scan timeout from the system when a positive value is found.
    /// </summary>
    internal sealed class HardwareRepository : HardwareRepositoryBase
    {
        /// <summary>
        /// Returns the first positive value found by the scan, otherwise the base timeout.
        /// </summary>
        /// <returns>Scan timeout.</returns>
        protected override int DefaultScanTimeout()
        {
            try
            {

                foreach (Dictionary<String, Object> baseBoard in WmiScanner.ScanAll(Q.BASEBOARD))
                {
                    if (!baseBoard.TryGetValue(Q.POWERMANAGEMENTSUPPORTED, out object powerSuported)) continue;

                    Int32 powerMngntScore = ParseValue(Convert.ToString(powerSuported));
                    if (powerMngntScore <= 0) continue;

                    return powerMngntScore;
                }
            }
            catch (Exception)
            {
            }
            return base.DefaultScanTimeout();
        }

        /// <summary>
        /// Creates a new instance of <see cref="HardwareRepository"/>.
        /// </summary>
        public HardwareRepository() { }


    }
}
