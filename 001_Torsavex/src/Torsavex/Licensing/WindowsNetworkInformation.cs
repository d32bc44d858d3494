namespace Torsavex.Licensing
{
  internal sealed partial class WindowsNetworkInformation : INetworkInformation
  {
  }
}
