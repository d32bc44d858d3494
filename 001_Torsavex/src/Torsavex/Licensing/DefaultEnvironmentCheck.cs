namespace Torsavex.Licensing
{
  internal sealed partial class DefaultEnvironmentCheck : ApplicationData
  {
  }
}
