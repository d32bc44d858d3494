/*
 * Wraps an ISystemInformation that the constructor requires and stores once. Matches forwards a
 * hardware id string together with this instance to tpiafpag.dxjhsevk and unboxes the bool result.
 */
using Torsavex.Licensing;
using System;
using System.Reflection;
using tpiafpag = global::liaswrcndgh_lwfdavcap.tpiafpag;

internal sealed class HardwareIdMatcher
{
  private ISystemInformation _systemInformation;

  public HardwareIdMatcher(ISystemInformation systemInformation)
  {
    // Null is rejected up front, so every instance holds a non-null system information.
    if (systemInformation == null)
      throw new ArgumentNullException(tpiafozv.dxjhseum(24377));
    this._systemInformation = systemInformation;
  }

  public bool Matches(string hardwareId)
  {
    object[] args = new object[1]{ (object) hardwareId };
    return (bool) tpiafpag.dxjhsevk(6805340, (MethodBase) null, (object) this, args);
  }
}
