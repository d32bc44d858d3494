namespace Torsavex.Licensing.Service.Management
{
    /// <summary>
    /// A webhook subscription of the licensing service.
    /// </summary>
    public class WebhookSubscription
    {
    }
}
