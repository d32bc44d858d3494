/*
 * Static helpers that turn hardware information and a key into byte hashes, and that format,
 * decode, measure and verify key strings. Every method boxes its arguments into an array, passes
 * null as the instance and casts the result of tpiafpag.dxjhsevk back to its return type. The
 * static constructor makes one call with no instance and no arguments, which the runtime runs
 * before the class is first used.
 */
using Torsavex.Licensing;
using System.Reflection;
using tpiafpag = global::liaswrcndgh_lwfdavcap.tpiafpag;

internal static class HardwareIdHelper
{
  private static readonly string _prefix;
  private static readonly int[] _table;

  /// <summary>
  /// The three arguments keep their order in the array: length, then data, then key.
  /// </summary>
  public static string FormatKey(int length, byte[] data, byte[] key)
  {
    object[] args = new object[3]
    {
      (object) length,
      (object) data,
      (object) key
    };
    return (string) tpiafpag.dxjhsevk(6743107, (MethodBase) null, (object) null, args);
  }

  /// <summary>
  /// The result is unboxed to int, so a null result would throw NullReferenceException.
  /// </summary>
  public static int GetKeyLength(string text)
  {
    object[] args = new object[1]{ (object) text };
    return (int) tpiafpag.dxjhsevk(6687914, (MethodBase) null, (object) null, args);
  }

  public static byte[] DecodeKey(string text)
  {
    object[] args = new object[1]{ (object) text };
    return (byte[]) tpiafpag.dxjhsevk(6776583, (MethodBase) null, (object) null, args);
  }

  /// <summary>
  /// The result is unboxed to bool, so the call must yield a real bool.
  /// </summary>
  public static bool VerifyKey(string text, byte[] data, byte[] key)
  {
    object[] args = new object[3]
    {
      (object) text,
      (object) data,
      (object) key
    };
    return (bool) tpiafpag.dxjhsevk(6759834, (MethodBase) null, (object) null, args);
  }

  /// <summary>
  /// groupSize travels boxed as an int next to the text.
  /// </summary>
  public static string FormatGroups(string text, int groupSize)
  {
    object[] args = new object[2]
    {
      (object) text,
      (object) groupSize
    };
    return (string) tpiafpag.dxjhsevk(6803750, (MethodBase) null, (object) null, args);
  }

  public static byte[] ComputeHardwareHash(ISystemInformation systemInformation, HardwareComponents components, byte[] key)
  {
    object[] args = new object[3]
    {
      (object) systemInformation,
      (object) components,
      (object) key
    };
    // Unlike its neighbours, this passes its own MethodBase, resolved against HardwareIdHelper's
    // type handle.
    return (byte[]) tpiafpag.dxjhsevk(6802544, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (HardwareIdHelper).TypeHandle), (object) null, args);
  }

  /// <summary>
  /// The private byte helpers HashValues, Combine and Mix share the data-and-key argument shape.
  /// </summary>
  private static byte[] HashValues(string[] values, byte[] key)
  {
    object[] args = new object[2]
    {
      (object) values,
      (object) key
    };
    return (byte[]) tpiafpag.dxjhsevk(6801887, (MethodBase) null, (object) null, args);
  }

  private static byte[] Combine(byte[] data, byte[] key)
  {
    object[] args = new object[2]
    {
      (object) data,
      (object) key
    };
    return (byte[]) tpiafpag.dxjhsevk(6801558, (MethodBase) null, (object) null, args);
  }

  private static byte[] Mix(byte[] data, byte[] key)
  {
    object[] args = new object[2]
    {
      (object) data,
      (object) key
    };
    return (byte[]) tpiafpag.dxjhsevk(6802205, (MethodBase) null, (object) null, args);
  }

  /// <summary>
  /// Runs once per application domain, before the first use of any member of the class.
  /// </summary>
  static HardwareIdHelper()
  {
    tpiafpag.dxjhsevk(6801982, (MethodBase) null, (object) null, (object[]) null);
  }
}
