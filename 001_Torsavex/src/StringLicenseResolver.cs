/*
 * Acts as a LicenseResolver subclass: ResolveLicense and the private CreateLicense, which also
 * takes a StringLicenseManager and a gaohjelc value, both forward their arguments together with
 * this to gaohjexx.ioqrfqgq and cast the result to ILicense.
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
/// Provides a license resolver that resolves licenses from license strings.
/// </summary>
internal sealed class StringLicenseResolver : LicenseResolver
{
    public override ILicense ResolveLicense(
      string licenseKey,
      ILicenseContext context,
      Type type,
      object instance)
    {
        object obj = gaohjexx.ioqrfqgq(4202163U, (MethodBase)null, (object)this, new object[4]
        {
            (object) licenseKey,
            (object) context,
            (object) type,
            instance
        });
        // A null result passes through as null instead of going through the cast.
        return obj != null ? (ILicense)obj : (ILicense)null;
    }

    private ILicense CreateLicense(
      StringLicenseManager manager,
      gaohjelc data,
      string licenseKey,
      Type type,
      object instance)
    {
        // The five arguments keep their declared order in the array: manager, data, licenseKey,
        // type, instance.
        object obj = gaohjexx.ioqrfqgq(4201684U, (MethodBase)null, (object)this, new object[5]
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
