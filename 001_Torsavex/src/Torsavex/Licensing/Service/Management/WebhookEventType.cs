namespace Torsavex.Licensing.Service.Management
{
    /// <summary>
    /// A kind of webhook event of the licensing service.
    /// </summary>
    public class WebhookEventType
    {
    }
}
