namespace Torsavex.Licensing
{
  internal sealed partial class LinuxNetworkInformation : INetworkInformation
  {
  }
}
