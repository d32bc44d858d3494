/*
 * Shape of a service reply; every member is nullable, so absent JSON fields stay null.
 */
namespace Torsavex.Licensing
{
    internal sealed class ServiceResponse
    {
        public bool? Success { get; set; }
        public int? Code { get; set; }
        public string Message { get; set; }
    }
}
