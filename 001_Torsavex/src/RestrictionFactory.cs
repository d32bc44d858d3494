/*
 * CreateRestriction builds a Restriction from a name, context, type and instance. Private helpers
 * work with LicenseRestrictionProvider objects for a given Type. Two static dictionaries keyed by
 * Type sit beside them. The helpers each pass their own MethodBase to cwycbbcq.gaeqycgm along with
 * the type, and SetProvider also passes the provider. CreateRestriction passes no MethodBase.
 */
using Torsavex.Licensing;
using System;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable CS1591
#nullable disable
internal sealed class RestrictionFactory
{
  /// <summary>
  /// Static, so one instance is shared by all callers in the application domain. It has no
  /// initializer, so it is null until something assigns it.
  /// </summary>
  private static Dictionary<Type, object> contexts;
  private static Dictionary<Type, LicenseRestrictionProvider> providers;

  private static LicenseRestrictionProvider CreateGenericProvider(Type type)
  {
    object[] args = new object[] { type };
    return (LicenseRestrictionProvider) cwycbbcq.gaeqycgm(7995490, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionFactory).TypeHandle), null, args);
  }

  private static bool IsMissing(Type type)
  {
    object[] args = new object[] { type };
    return (bool) cwycbbcq.gaeqycgm(7995677, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionFactory).TypeHandle), null, args);
  }

  private static LicenseRestrictionProvider CreateProvider(Type type)
  {
    object[] args = new object[] { type };
    return (LicenseRestrictionProvider) cwycbbcq.gaeqycgm(7995936, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionFactory).TypeHandle), null, args);
  }

  private static void SetProvider(Type type, LicenseRestrictionProvider provider)
  {
    object[] args = new object[] { type, provider };
    cwycbbcq.gaeqycgm(7996511, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (RestrictionFactory).TypeHandle), null, args);
  }

  /// <summary>
  /// Arguments are packed in the order name, context, type, instance, and the call reads them by
  /// that position.
  /// </summary>
  public static Restriction CreateRestriction(
    string name,
    Torsavex.Licensing.ILicenseContext context,
    Type type,
    object instance)
  {
    object[] args = new object[] { name, context, type, instance };
    return (Restriction) cwycbbcq.gaeqycgm(7997135, null, null, args);
  }

  public RestrictionFactory()
  {
  }
}
