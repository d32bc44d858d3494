/*
 * Serves as the LicenseResolver subclass whose CreateLicense takes an XmlLicenseManager.
 * ResolveLicense and CreateLicense both pass the resolver itself and their arguments to
 * gaohjexx.ioqrfqgq and return the result as an ILicense or null.
 */
using System;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torsavex.Licensing;

/// <summary>
/// Provides a license resolver that resolves licenses from XML.
/// </summary>
internal sealed class XmlLicenseResolver : LicenseResolver
{
    public override ILicense ResolveLicense(
      string licenseKey,
      ILicenseContext context,
      Type type,
      object instance)
    {
        // All four arguments go on unchanged and in declared order, with the resolver itself as
        // the target object.
        object obj = gaohjexx.ioqrfqgq(4203149U, (MethodBase)null, (object)this, new object[4]
        {
            (object) licenseKey,
            (object) context,
            (object) type,
            instance
        });
        return obj != null ? (ILicense)obj : (ILicense)null;
    }

    private ILicense CreateLicense(
      XmlLicenseManager manager,
      gaohjelc data,
      string licenseKey,
      Type type,
      object instance)
    {
        // Manager, data, licenseKey, type and instance fill the array in that order, and a null
        // result is returned as null.
        object obj = gaohjexx.ioqrfqgq(4195533U, (MethodBase)null, (object)this, new object[5]
        {
            (object) manager,
            (object) data,
            (object) licenseKey,
            (object) type,
            instance
        });
        return obj != null ? (ILicense)obj : (ILicense)null;
    }
}
