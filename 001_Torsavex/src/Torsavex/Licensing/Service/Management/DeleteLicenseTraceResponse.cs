/*
 * Carries an operation result: a success flag, optional numeric code and message.
 */
namespace Torsavex.Licensing.Service.Management
{
    public class DeleteLicenseTraceResponse
    {
        public bool Success { get; set; }

        public int? Code { get; set; }

        public string Message { get; set; }
    }
}
