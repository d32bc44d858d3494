/*
 * Defines two plain data types with no logic: a trace record of client, machine, time, action and
 * location values, and a query holding select, filter and sort strings plus Take and Skip counts.
 */
using System;

namespace Torsavex.Licensing.Service.Management
{
    public class LicenseTrace
    {
        public int? Id { get; set; }
        public string ClientIp { get; set; }
        public string ClientId { get; set; }
        public string ClientName { get; set; }
        public string MachineId { get; set; }
        public DateTime? CreatedDate { get; set; }
        /// <summary>
        /// The action is a bare nullable int with no named values here.
        /// </summary>
        public int? Action { get; set; }
        public string GeoLocation { get; set; }
        public string Meta { get; set; }
        public int? LicenseId { get; set; }
    }

    public class GetLicenseTracesRequest
    {
        public int? LicenseId { get; set; }
        public string Select { get; set; }
        public string Filter { get; set; }
        public string Sort { get; set; }
        /// <summary>
        /// Because these are nullable, an unset Take or Skip stays null rather than zero.
        /// </summary>
        public int? Take { get; set; }
        public int? Skip { get; set; }
    }
}
