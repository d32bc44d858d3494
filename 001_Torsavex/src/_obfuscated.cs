/*
 * Declares licensing support types whose members hand their work to CallDispatcher.Invoke. Each
 * passes a string key and an object array of the arguments, with the instance first for instance
 * members, and casts the returned object to the declared type. The logic written out in place is
 * the range checking in the LicenseVersion constructors and the kernel32 declarations in
 * NativeMethods. LicenseGuard makes a dispatched call from its static constructor, so that call
 * happens before any other use of that class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Torsavex.Licensing;
#pragma warning disable 1570,1572,1699,1587,1589

/// <summary>
/// Holds a version of up to four parts where only the major part is required; absent parts stay
/// null, which is distinct from an explicit 0.
/// </summary>
internal sealed class LicenseVersion
{
    private int _major;

    private int? _minor;

    private int? _build;

    private int? _revision;

    /// <summary>
    /// This overload and the Version overload differ only in key and argument type; the instance
    /// travels as the first element of the argument array.
    /// </summary>
    public bool IsCompatibleWith(string version)
    {
        return (bool)CallDispatcher.Invoke("\uE28B", new object[] { this, version });
    }

    public bool IsCompatibleWith(Version version)
    {
        return (bool)CallDispatcher.Invoke("\uE28C", new object[] { this, version });
    }

    public LicenseVersion(int major)
    {
        // -1 is the lowest accepted value, so LicenseVersion(-1) succeeds while -2 throws; the
        // message is looked up by numeric id through MessageResolver.
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException(MessageResolver.GetString("", 62248));
        }

        // Only _major is set here; _minor, _build and _revision stay null.
        _major = major;
    }

    public LicenseVersion(int major, int minor)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException(MessageResolver.GetString("", 62248));
        }

        if (minor < -1)
        {
            throw new ArgumentOutOfRangeException(MessageResolver.GetString("", 61084));
        }

        // _build and _revision stay null with this constructor.
        _major = major;
        _minor = minor;
    }

    private static int? ParseNumber(string text)
    {
        // A cast to int? yields null when the dispatcher returns null, whereas the bool and Guid
        // casts elsewhere throw on a null result.
        return (int?)CallDispatcher.Invoke("\uE28D", new object[] { text });
    }
}

/// <summary>
/// Restrictions are keyed by Type, so adding two restrictions whose key is the same Type throws
/// ArgumentException, since KeyedCollection rejects duplicate keys.
/// </summary>
internal sealed class RestrictionCollection : KeyedCollection<Type, Restriction>
{
    public Restriction FindRestriction(Type type)
    {
        return (Restriction)CallDispatcher.Invoke("\uE28E", new object[] { this, type });
    }

    /// <summary>
    /// KeyedCollection calls this on each insert and replace to get the key; the choice of key is
    /// left to the dispatched code.
    /// </summary>
    protected override Type GetKeyForItem(Restriction item)
    {
        return (Type)CallDispatcher.Invoke("\uE28F", new object[] { this, item });
    }
}

internal static class LicenseStatusFormatter
{
    public static string FormatStatus(LicenseStatus status)
    {
        return (string)CallDispatcher.Invoke("\uE290", new object[] { status });
    }
}

internal static class StrongNameKeyProvider
{
    public static RSACryptoServiceProvider LoadRsaKey(Assembly assembly)
    {
        return (RSACryptoServiceProvider)CallDispatcher.Invoke("\uE291", new object[] { assembly });
    }

    private static bool CheckKeyBlob(byte[] keyBlob)
    {
        return (bool)CallDispatcher.Invoke("\uE292", new object[] { keyBlob });
    }
}

internal static class ExceptionFactory
{
    internal static Exception CreateException()
    {
        return (Exception)CallDispatcher.Invoke("\uE293", new object[0]);
    }
}

internal static class XmlValueReader
{
    public static DateTime? ParseDateAttribute(XmlAttribute attribute)
    {
        return (DateTime?)CallDispatcher.Invoke("\uE294", new object[] { attribute });
    }

    public static string ReadElementText(XmlElement element)
    {
        return (string)CallDispatcher.Invoke("\uE295", new object[] { element });
    }

    public static byte[] ReadElementBytes(XmlElement element)
    {
        return (byte[])CallDispatcher.Invoke("\uE296", new object[] { element });
    }
}

internal static class GuidHelper
{
    public static Guid ParseGuid(string text)
    {
        return (Guid)CallDispatcher.Invoke("\uE297", new object[] { text });
    }

    public static bool IsValidGuid(string text)
    {
        return (bool)CallDispatcher.Invoke("\uE298", new object[] { text });
    }
}

internal static class TextSplitter
{
    /// <summary>
    /// The params array reaches the dispatcher as one element of the argument array, not spread
    /// into separate elements.
    /// </summary>
    public static string[] SplitByDelimiters(string text, params string[] delimiters)
    {
        return (string[])CallDispatcher.Invoke("\uE2A6", new object[] { text, delimiters });
    }

    public static IEnumerable<Dictionary<string, object>> ReadRecords(string text)
    {
        return (IEnumerable<Dictionary<string, object>>)CallDispatcher.Invoke("\uE2A7", new object[] { text });
    }
}

internal static class ExpiryChecker
{
    /// <summary>
    /// Calling IsExpired() with no argument puts a null date into the argument array.
    /// </summary>
    public static bool IsExpired(DateTime? date = default(DateTime?))
    {
        return (bool)CallDispatcher.Invoke("\uE2A8", new object[] { date });
    }
}

internal sealed class LicenseGuard
{
    private static int _state;

    /// <summary>
    /// The runtime runs this once, before the first use of IsLicensed or any other static member.
    /// </summary>
    static LicenseGuard()
    {
        CallDispatcher.Invoke("\uE2A9", new object[0]);
    }

    public static bool IsLicensed
    {
        get
        {
            return (bool)CallDispatcher.Invoke("\uE2AA", new object[0]);
        }
    }

    private static void CheckLicense()
    {
        CallDispatcher.Invoke("\uE2AB", new object[0]);
    }
}

/// <summary>
/// SuppressUnmanagedCodeSecurity drops the runtime's security stack walk on these native calls.
/// </summary>
[SuppressUnmanagedCodeSecurity()]
[HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
internal static class NativeMethods
{
    /// <summary>
    /// Fields follow the Win32 SYSTEM_INFO order and sizes; the struct is passed by ref and filled
    /// in place, so reordering or resizing any field shifts every later one.
    /// </summary>
    internal struct SystemInfo
    {
        /// <summary>
        /// One int spans the OemId union, which also holds the processor architecture and a
        /// reserved word.
        /// </summary>
        internal int OemId;

        internal int PageSize;

        internal IntPtr MinimumApplicationAddress;

        internal IntPtr MaximumApplicationAddress;

        /// <summary>
        /// IntPtr keeps the mask pointer-sized in both 32-bit and 64-bit processes.
        /// </summary>
        internal IntPtr ActiveProcessorMask;

        internal int ProcessorCount;

        internal int ProcessorType;

        internal int AllocationGranularity;

        internal short ProcessorLevel;

        internal short ProcessorRevision;
    }

    [DllImport("kernel32.dll", EntryPoint = "GetSystemInfo", SetLastError = true)]
    internal static extern void GetSystemInfo(ref SystemInfo systemInfo);

    /// <summary>
    /// CharSet.Auto picks the wide-character entry point on Unicode Windows; SetLastError lets
    /// Marshal.GetLastWin32Error read the failure code after a null handle is returned.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "CreateFileMapping", SetLastError = true, CharSet = CharSet.Auto)]
    internal static extern IntPtr CreateFileMapping(IntPtr file, IntPtr attributes, int protect, uint maximumSizeHigh, uint maximumSizeLow, string name);

    [DllImport("kernel32.dll", EntryPoint = "OpenFileMapping", SetLastError = true, CharSet = CharSet.Auto)]
    internal static extern IntPtr OpenFileMapping(int desiredAccess, bool inheritHandle, string name);

    [DllImport("kernel32.dll", EntryPoint = "FlushViewOfFile", SetLastError = true, CharSet = CharSet.Auto)]
    internal static extern bool FlushViewOfFile(IntPtr baseAddress, IntPtr numberOfBytes);

    [DllImport("kernel32.dll", EntryPoint = "MapViewOfFile", SetLastError = true, CharSet = CharSet.Auto)]
    internal static extern IntPtr MapViewOfFile(IntPtr fileMapping, int desiredAccess, uint fileOffsetHigh, uint fileOffsetLow, IntPtr numberOfBytes);

    [DllImport("kernel32.dll", EntryPoint = "UnmapViewOfFile", SetLastError = true, CharSet = CharSet.Auto)]
    internal static extern bool UnmapViewOfFile(IntPtr baseAddress);

    [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
    internal static extern bool CloseHandle(IntPtr handle);

    [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
    internal static extern void RtlMoveMemory(IntPtr destination, IntPtr source, uint length);

    /// <summary>
    /// The caller supplies a StringBuilder and its capacity in size; the return value is the number
    /// of characters written, or zero on failure.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "FormatMessage", CharSet = CharSet.Auto)]
    internal static extern int FormatMessage(int flags, IntPtr source, int messageId, int languageId, StringBuilder buffer, int size, IntPtr arguments);

    /// <summary>
    /// GetSystemValue and GetSystemValueName take the same index, one returning a number and the
    /// other a string.
    /// </summary>
    internal static int GetSystemValue(int index)
    {
        return (int)CallDispatcher.Invoke("\uE2AC", new object[] { index });
    }

    internal static string GetSystemValueName(int index)
    {
        return (string)CallDispatcher.Invoke("\uE2AD", new object[] { index });
    }
}
