/*
 * Publishes one shared ISystemInformation instance through a static field.
 */
namespace Torsavex.Licensing
{
  internal sealed partial class DefaultSystemInformation : ISystemInformation
  {
    public static readonly ISystemInformation Default = (ISystemInformation) new DefaultSystemInformation();
  }
}
