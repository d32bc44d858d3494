/*
 * Wraps a System.ComponentModel.LicenseContext as a Torsavex ILicenseContext and
 * ILicenseServiceProvider. The constructor checks and stores the wrapped context and creates a new
 * ContextSettings. Every other member packs its arguments into an object array and hands them,
 * with this instance, to cwycbbcq.gaeqycgm, then casts whatever comes back. The setters write the
 * backing fields directly, but the getters go through that call, so a read is not a plain field
 * read.
 */
using Torsavex.Licensing;
using System;

#pragma warning disable CS1591
#nullable disable
internal sealed class ComponentLicenseContext : Torsavex.Licensing.ILicenseContext, ILicenseServiceProvider
{
  private Torsavex.Licensing.ILicenseContext fallbackContext;
  private readonly System.ComponentModel.LicenseContext licenseContext;
  private ContextSettings settings;

  public ComponentLicenseContext(System.ComponentModel.LicenseContext context)
  {
    // A null context throws here, before any field is set.
    if (context == null)
      throw new ArgumentNullException(cwycbbcf.gaeqycfo(16871));
    this.licenseContext = context;
    this.settings = new ContextSettings();
  }

  public string ContextName
  {
    get
    {
      return (string) cwycbbcq.gaeqycgm(7805015, null, this, null);
    }
  }

  public Torsavex.Licensing.ILicenseContext FallbackContext
  {
    get => (Torsavex.Licensing.ILicenseContext) cwycbbcq.gaeqycgm(7808813, null, this, null);
    set => this.fallbackContext = value;
  }

  public ContextSettings Settings
  {
    get => (ContextSettings) cwycbbcq.gaeqycgm(7804980, null, this, null);
    set => this.settings = value;
  }

  public object GetService(Type serviceType)
  {
    object[] args = new object[] { serviceType };
    return (object) cwycbbcq.gaeqycgm(7805937, null, this, args);
  }

  public string LoadLicenseKey(Type type)
  {
    object[] args = new object[] { type };
    return (string) cwycbbcq.gaeqycgm(7806187, null, this, args);
  }

  public void SaveLicenseKey(Type type, string key)
  {
    object[] args = new object[] { type, key };
    cwycbbcq.gaeqycgm(7806403, null, this, args);
  }
}
