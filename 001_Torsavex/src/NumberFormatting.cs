/*
 * Formats and parses 32-bit signed and 64-bit unsigned integers with a format string, forwarding
 * each call to gaohjexx.ioqrfqgq with its arguments boxed in an object array.
 */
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

internal static class NumberFormatting
{
    public static string FormatInt32(int value, string format)
    {
        object obj = gaohjexx.ioqrfqgq(4203936u, (MethodBase)null, (object)null, new object[2]
        {
            value,
            (object)format
        });
        return obj != null ? (string)obj : (string)null;
    }

    public static string FormatUInt64(ulong value, string format)
    {
        object obj = gaohjexx.ioqrfqgq(4205565u, (MethodBase)null, (object)null, new object[2]
        {
            value,
            (object)format
        });
        return obj != null ? (string)obj : (string)null;
    }

    public static bool TryParseInt32(string text, string format, out int result)
    {
        // The out value travels through slot 2 of the argument array: result is boxed there as 0,
        // the callee may replace that slot, and the slot is unboxed back into result afterwards,
        // so an untouched slot yields 0.
        result = 0;
        object[] objArray = new object[3]
        {
            (object) text,
            (object) format,
            (object) result
        };
        object obj = gaohjexx.ioqrfqgq(4204722U, (MethodBase)null, (object)null, objArray);
        result = (int)objArray[2];
        return (bool)obj;
    }

    public static bool TryParseUInt64(string text, string format, out ulong result)
    {
        // This is the same round trip as in TryParseInt32, except that slot 2 holds a boxed ulong,
        // which must still be a ulong when it is unboxed.
        result = 0UL;
        object[] objArray = new object[3]
        {
            (object) text,
            (object) format,
            (object) result
        };
        object obj = gaohjexx.ioqrfqgq(4206184U, (MethodBase)null, (object)null, objArray);
        result = (ulong)objArray[2];
        return (bool)obj;
    }
}
