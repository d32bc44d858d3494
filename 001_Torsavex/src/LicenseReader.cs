/*
 * Base class for license readers: subclasses implement ReadLicense, and the static Create returns
 * a LicenseReader for a given path. The other static helpers take a path, a license with its
 * context, type and instance, a Type, or a list of ValidationError. They return a bool, a
 * ValidationError, a string, an Exception or an RSASignature. Every body forwards its arguments to
 * cwycbbcq.gaeqycgm, and ValidateSignature and FindException also pass their own MethodBase. The
 * LicenseFactory and SignatureProvider setters store into fields, while their getters go through
 * that call.
 */
using Torsavex.Licensing;
using System;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable CS1591
#nullable disable
internal abstract class LicenseReader
{
    private ILicenseFactory licenseFactory;
    private ISignatureProvider signatureProvider;

    /// <summary>
    /// DataSetLicenseReader and TextLicenseReader override this by forwarding path, context, type
    /// and instance in that order.
    /// </summary>
    public abstract ILicense ReadLicense(
      string path,
      Torsavex.Licensing.ILicenseContext context,
      Type type,
      object instance);

    public static LicenseReader Create(string path)
    {
        object[] args = new object[] { path };
        return (LicenseReader)cwycbbcq.gaeqycgm(8125987, null, null, args);
    }

    public ILicenseFactory LicenseFactory
    {
        get { return (ILicenseFactory)cwycbbcq.gaeqycgm(8126216, null, this, null); }
        set { this.licenseFactory = value; }
    }

    public ISignatureProvider SignatureProvider
    {
        get { return (ISignatureProvider)cwycbbcq.gaeqycgm(8118358, null, this, null); }
        set { this.signatureProvider = value; }
    }

    public static bool IsXmlFormat(string path)
    {
        object[] args = new object[] { path };
        return (bool)cwycbbcq.gaeqycgm(8118330, null, null, args);
    }

    /// <summary>
    /// The result is returned as a ValidationError rather than thrown. The caller can inspect it
    /// through IsInvalid, ToResult or GetException.
    /// </summary>
    public static ValidationError Validate(
      ILicense license,
      Torsavex.Licensing.ILicenseContext context,
      Type type,
      object instance)
    {
        object[] args = new object[] { license, context, type, instance };
        return (ValidationError)cwycbbcq.gaeqycgm(8118680, null, null, args);
    }

    private static ValidationError ValidateSignature(
      ILicense license,
      Torsavex.Licensing.ILicenseContext context,
      Type type,
      object instance)
    {
        object[] args = new object[] { license, context, type, instance };
        return (ValidationError)cwycbbcq.gaeqycgm(8120232, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseReader).TypeHandle), null, args);
    }

    public static string GetFactoryName(Type type)
    {
        object[] args = new object[] { type };
        return (string)cwycbbcq.gaeqycgm(8120768, null, null, args);
    }

    /// <summary>
    /// The list is passed as the same reference, so anything the call does to it is visible to the
    /// caller.
    /// </summary>
    public static Exception FindException(List<ValidationError> errors)
    {
        object[] args = new object[] { errors };
        return (Exception)cwycbbcq.gaeqycgm(8114451, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseReader).TypeHandle), null, args);
    }

    public static void AddSignatureProvider(ISignatureProvider provider)
    {
        object[] args = new object[] { provider };
        cwycbbcq.gaeqycgm(8015365, null, null, args);
    }

    public static RSASignature GetSignature(Type type)
    {
        object[] args = new object[] { type };
        return (RSASignature)cwycbbcq.gaeqycgm(8023427, null, null, args);
    }

    /// <summary>
    /// The constructor is protected, so only subclasses can construct a reader; Create is the
    /// static way to obtain one.
    /// </summary>
    protected LicenseReader()
    {
    }
}
