namespace Torsavex.Licensing
{
    internal sealed partial class MacNetworkInformation : INetworkInformation
    {
    }
}
