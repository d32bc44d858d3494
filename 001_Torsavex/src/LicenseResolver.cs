/*
 * Defines the base class for license resolvers: subclasses override ResolveLicense, while static
 * members create a resolver for a key, test a key, validate a license, build an exception from
 * failures and look up a signature. Each method boxes its arguments into an object array, forwards
 * it with a numeric key to gaohjexx.ioqrfqgq and casts the result, passing null through for
 * reference types.
 */
using System;
using System.Collections.Generic;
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

/// <summary>Provides an abstract base class for license resolvers.</summary>
internal abstract class LicenseResolver
{
    private ILicenseFactory licenseFactory;
    private ISignatureProvider signatureProvider;

    /// <summary>
    /// The setter stores straight into licenseFactory, but the getter reads nothing from that field
    /// here and returns the result of the forwarding call instead.
    /// </summary>
    public ILicenseFactory LicenseFactory
    {
        get
        {
            object obj = gaohjexx.ioqrfqgq(4208029U, (MethodBase)null, (object)this, (object[])null);
            return obj != null ? (ILicenseFactory)obj : (ILicenseFactory)null;
        }
        set => this.licenseFactory = value;
    }

    /// <summary>
    /// This has the same split as LicenseFactory: set writes signatureProvider, and get returns the
    /// forwarding call's result as an ISignatureProvider or null.
    /// </summary>
    public ISignatureProvider SignatureProvider
    {
        get
        {
            object obj = gaohjexx.ioqrfqgq(4207227U, (MethodBase)null, (object)this, (object[])null);
            return obj != null ? (ISignatureProvider)obj : (ISignatureProvider)null;
        }
        set => this.signatureProvider = value;
    }

    /// <summary>
    /// StringLicenseResolver and XmlLicenseResolver override this and pass all four arguments on
    /// unchanged.
    /// </summary>
    public abstract ILicense ResolveLicense(
      string licenseKey,
      ILicenseContext context,
      Type type,
      object instance);

    public static LicenseResolver Create(string licenseKey)
    {
        object obj = gaohjexx.ioqrfqgq(4207807U, (MethodBase)null, (object)null, new object[1]
        {
            (object) licenseKey
        });
        return obj != null ? (LicenseResolver)obj : (LicenseResolver)null;
    }

    /// <summary>
    /// Unlike Create, this unboxes the result straight to bool, so the forwarding call must return
    /// a boxed bool.
    /// </summary>
    public static bool CanResolve(string licenseKey)
    {
        object obj = gaohjexx.ioqrfqgq(4207992U, (MethodBase)null, (object)null, new object[1]
        {
            (object) licenseKey
        });
        return (bool)obj;
    }

    public static LicenseValidationFailure ValidateLicense(
      ILicense license,
      ILicenseContext context,
      Type type,
      object instance)
    {
        // A null result passes through as null, and instance is already an object, so it goes into
        // the array without a cast.
        object obj = gaohjexx.ioqrfqgq(4203372U, (MethodBase)null, (object)null, new object[4]
        {
            (object) license,
            (object) context,
            (object) type,
            instance
        });
        return obj != null ? (LicenseValidationFailure)obj : (LicenseValidationFailure)null;
    }

    private static LicenseValidationFailure ValidateRestrictions(
      ILicense license,
      ILicenseContext context,
      Type type,
      object instance)
    {
        // Unlike most members here, this call passes its own MethodBase, resolved from its method
        // handle and the LicenseResolver type handle, instead of null.
        object obj = gaohjexx.ioqrfqgq(4196003U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseResolver).TypeHandle), (object)null, new object[4]
        {
            (object) license,
            (object) context,
            (object) type,
            instance
        });
        return obj != null ? (LicenseValidationFailure)obj : (LicenseValidationFailure)null;
    }

    public static string GetComponentName(Type type)
    {
        object obj = gaohjexx.ioqrfqgq(4195684U, (MethodBase)null, (object)null, new object[1]
        {
            (object) type
        });
        return obj != null ? (string)obj : (string)null;
    }

    public static Exception CreateException(List<LicenseValidationFailure> failures)
    {
        // This also passes its own MethodBase, and the failures list is handed on as a single
        // argument rather than spread.
        object obj = gaohjexx.ioqrfqgq(4197371U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseResolver).TypeHandle), (object)null, new object[1]
        {
            (object) failures
        });
        return obj != null ? (Exception)obj : (Exception)null;
    }

    /// <summary>
    /// The method is void, so the forwarding call's return value is discarded.
    /// </summary>
    public static void SetDefaultSignatureProvider(ISignatureProvider provider) => gaohjexx.ioqrfqgq(4196420U, (MethodBase) null, (object) null, new object[1]
    {
        (object) provider
    });

    public static RSASignature GetSignature(Type type)
    {
        object obj = gaohjexx.ioqrfqgq(4196818U, (MethodBase)null, (object)null, new object[1]
        {
            (object) type
        });
        return obj != null ? (RSASignature)obj : (RSASignature)null;
    }
}
