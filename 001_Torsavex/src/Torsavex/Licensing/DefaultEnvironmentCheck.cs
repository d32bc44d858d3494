namespace Torsavex.Licensing
{
  internal sealed partial class DefaultEnvironmentCheck : cwycbaop
  {
  }
}
