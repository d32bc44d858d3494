/*
 * Holds optional deletion criteria; nullable ids let a caller leave either unset.
 */
namespace Torsavex.Licensing.Service.Management
{
    public class DeleteLicenseTraceRequest
    {
        public int? TraceId { get; set; }

        public int? LicenseId { get; set; }

        public string Filter { get; set; }
    }
}
