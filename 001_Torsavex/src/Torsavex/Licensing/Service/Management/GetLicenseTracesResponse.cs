/*
 * Carries a query result: a success flag, an optional code and message, a list of LicenseTrace
 * records, and a nullable total count.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing.Service.Management
{
    public class GetLicenseTracesResponse
    {
        public bool Success { get; set; }

        public int? Code { get; set; }

        public string Message { get; set; }

        public List<LicenseTrace> LicenseTraces { get; set; }

        public int? TotalLicenseTracesCount { get; set; }
    }
}
