/*
 * Creates license restrictions from a name, context, CLR type and value through CreateRestriction,
 * backed by private static helpers that get, test for, create and add a LicenseRestrictionProvider
 * for a restriction type. Two static dictionaries keyed by Type hold per-type objects and
 * providers for all callers. Every method forwards to gaohjexx.ioqrfqgq, and the four helpers also
 * pass their own MethodBase and are marked NoInlining.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torsavex.Licensing;

/// <summary>Provides access to available license restriction providers.</summary>
internal sealed class RestrictionProviders
{
    /// <summary>
    /// Both maps are keyed by restriction Type and are static, so every caller and thread sees the
    /// same two dictionaries.
    /// </summary>
    private static Dictionary<Type, object> providerLocks;
    private static Dictionary<Type, LicenseRestrictionProvider> providers;

    /// <summary>
    /// NoInlining stops the JIT from inlining this helper into its callers, and the call hands on
    /// the helper's own MethodBase, resolved from its handle in the context of
    /// RestrictionProviders.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static LicenseRestrictionProvider GetProvider(Type restrictionType)
    {
        object obj = gaohjexx.ioqrfqgq(4209178U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionProviders).TypeHandle), (object)null, new object[1]
        {
            (object) restrictionType
        });
        return obj != null ? (LicenseRestrictionProvider)obj : (LicenseRestrictionProvider)null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool HasProvider(Type restrictionType)
    {
        // The result is unboxed straight to bool, so the forwarding call must return a boxed bool.
        object obj = gaohjexx.ioqrfqgq(4208783U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionProviders).TypeHandle), (object)null, new object[1]
        {
            (object) restrictionType
        });
        return (bool)obj;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static LicenseRestrictionProvider CreateProvider(Type restrictionType)
    {
        object obj = gaohjexx.ioqrfqgq(4218793U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionProviders).TypeHandle), (object)null, new object[1]
        {
            (object) restrictionType
        });
        return obj != null ? (LicenseRestrictionProvider)obj : (LicenseRestrictionProvider)null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AddProvider(
      Type restrictionType,
      LicenseRestrictionProvider provider)
    {
        // No value is returned, so the forwarding call's result is dropped.
        gaohjexx.ioqrfqgq(4218310U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionProviders).TypeHandle), (object)null, new object[2]
        {
            (object) restrictionType,
            (object) provider
        });
    }

    /// <summary>
    /// Returns a license restriction instance of the specified type that is initialized from the specified value.
    /// </summary>
    /// <returns>The license restriction instance.</returns>
    /// <param name="restrictionName">The name of the restriction that is represented by the value.</param>
    /// <param name="context">A license context.</param>
    /// <param name="restrictionType">The CLR type of the license restriction.</param>
    /// <param name="restrictionValue">The license restriction value.</param>
    public static Restriction CreateRestriction(
      string restrictionName,
      ILicenseContext context,
      Type restrictionType,
      object restrictionValue)
    {
        // Unlike the helpers, this public entry passes null for the MethodBase; restrictionValue
        // is already an object and goes in uncast, and a null result passes through as null.
        object obj = gaohjexx.ioqrfqgq(4219831U, (MethodBase)null, (object)null, new object[4]
        {
            (object) restrictionName,
            (object) context,
            (object) restrictionType,
            restrictionValue
        });
        return obj != null ? (Restriction)obj : (Restriction)null;
    }
}
