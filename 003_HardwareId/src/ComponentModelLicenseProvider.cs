/*
 * Connects the System.ComponentModel licensing hook to an abstract GetLicense that takes a
 * LicenseUsageContext. The framework's LicenseContext is wrapped in a ComponentModelUsageContext
 * marked with the ComponentModel kind, and the ILicense that comes back is returned as a License,
 * wrapped when it is not one already.
 */
using System;
using System.ComponentModel;

internal abstract class ComponentModelLicenseProvider : LicenseProvider, ILicenseProvider
{
  public abstract ILicense GetLicense(LicenseUsageContext context, Type type, object instance);
  public override License? GetLicense(LicenseContext context, Type type, object? instance, bool allowExceptions)
  {
    // A null context yields null before any wrapping; the same holds when the inner GetLicense
    // returns null.
    if ((context == null ? 0 : 1) == 0)
      return (License) null;
    try
    {
      ComponentModelUsageContext usageContext = new ComponentModelUsageContext(context);
      usageContext.Kind = UsageContextInfo.ContextKind.ComponentModel;
      ILicense license = this.GetLicense((LicenseUsageContext) usageContext, type, instance);
      if (license != null)
      {
        if ((object) license is License)
          return (License) (object) license;
        return (License) new ComponentModelLicense(license);
      }
    }
    catch (Exception ex)
    {
      // Failures become a LicenseException only when the caller allows exceptions; otherwise they
      // are swallowed and null is returned.
      if (allowExceptions)
        throw new LicenseException(type, instance, ex.Message, ex);
    }
    return (License) null;
  }
}
