/*
 * Exposes two static helpers that return 64-bit hash values: Combine takes a hash and an int, and
 * Compute takes a byte array and an offset, and each boxes its arguments into an object array,
 * passes them with a numeric key to gaohjexx.ioqrfqgq and unboxes the returned object as a ulong.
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

/// <summary>
/// Provides methods for computation of hash codes.
/// </summary>
internal static class HashCodes
{
    public static ulong Combine(ulong hash, int value)
    {
        object obj = gaohjexx.ioqrfqgq(4216809U, (MethodBase)null, (object)null, new object[2]
        {
            (object) hash,
            (object) value
        });
        // Unboxing needs a boxed ulong, so a null or differently typed result would throw here.
        return (ulong)obj;
    }

    public static ulong Compute(byte[] bytes, int offset)
    {
        object obj = gaohjexx.ioqrfqgq(4216013U, (MethodBase)null, (object)null, new object[2]
        {
            (object) bytes,
            (object) offset
        });
        return (ulong)obj;
    }
}
