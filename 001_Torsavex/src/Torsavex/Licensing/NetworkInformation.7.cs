namespace Torsavex.Licensing
{
    internal sealed partial class NetworkInformation : INetworkInformation
    {
    }
}
