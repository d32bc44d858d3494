/*
 * Configure takes no arguments and passes only its own MethodBase to cwycbbcq.gaeqycgm. Instances
 * of the class carry no state.
 */
using System.Reflection;

#pragma warning disable CS1591
#nullable disable
internal sealed class ProxySetup
{
  public static void Configure()
  {
    cwycbbcq.gaeqycgm(7799149, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (ProxySetup).TypeHandle), null, null);
  }

  public ProxySetup()
  {
  }
}
