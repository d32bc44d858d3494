/*
 * Defines read-only result holders for device-list and activation data, plus value types for raw
 * bytes, signed durations and epoch-based timestamps, an exception that carries a numeric code,
 * and helpers that run WMI queries through System.Management. DeviceListResult and ActivationInfo
 * hold their Timestamp fields as seconds-plus-nanoseconds pairs that become DateTime values only
 * through Timestamp.ToDateTime, which range-checks first. Duration and Timestamp share the same
 * equality, hashing and ordering scheme: compare seconds first, then nanos. WmiHelper either
 * flattens chosen properties of each WMI object into one string or yields every non-null property
 * of each object as a dictionary.
 */
using System;
using System.Linq;

using System.Net.Http;
using System.Text;

using Crypto;


using System.Collections.Generic;
using System.Security.Cryptography;




using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System.Management;

/// <summary>
/// Properties have getters only, so outside code reads these values but cannot assign them through
/// this type.
/// </summary>
internal sealed class DeviceListResult
{
    private List<DeviceEntry> entries;
    private string identifier;
    private int count;
    private int limit;
    private int version;
    private bool isActive;
    private Timestamp createdAt;
    private Timestamp updatedAt;
    private Timestamp expiresAt;

    public List<DeviceEntry> Entries
    {
        get { return entries; }
    }

    public string Identifier
    {
        get { return identifier; }
    }

    public int Count
    {
        get { return count; }
    }

    public int Limit
    {
        get { return limit; }
    }

    public int Version
    {
        get { return version; }
    }

    public bool IsActive
    {
        get { return isActive; }
    }

    public Timestamp CreatedAt
    {
        get { return createdAt; }
    }

    public Timestamp UpdatedAt
    {
        get { return updatedAt; }
    }

    public Timestamp ExpiresAt
    {
        get { return expiresAt; }
    }
}

/// <summary>
/// Identifier can be set but not read back through the property, since it has no getter.
/// </summary>
internal sealed class DeviceRequest
{
    private string identifier;

    public string Identifier
    {
        set { identifier = value; }
    }
}

internal sealed class ActivationInfo
{
    private bool isValid;
    private string key;
    private string message;
    /// <summary>
    /// Nullable, so readers must handle a third state besides true and false.
    /// </summary>
    private bool? isTrial;
    private int version;
    private Timestamp createdAt;
    private Timestamp updatedAt;
    private Timestamp expiresAt;

    public bool IsValid
    {
        get { return isValid; }
    }

    public string Key
    {
        get { return key; }
    }

    public string Message
    {
        get { return message; }
    }

    public bool? IsTrial
    {
        get { return isTrial; }
    }

    public int Version
    {
        get { return version; }
    }

    public Timestamp CreatedAt
    {
        get { return createdAt; }
    }

    public Timestamp UpdatedAt
    {
        get { return updatedAt; }
    }

    public Timestamp ExpiresAt
    {
        get { return expiresAt; }
    }
}

internal sealed class DeviceEntry
{
}

internal sealed class ByteString : IEnumerable<byte>, IEquatable<ByteString>
{
    /// <summary>
    /// One shared instance backs every Empty call, so comparing two Empty values hits the reference
    /// check in == at once.
    /// </summary>
    private static readonly ByteString empty = new ByteString(new byte[0]);

    private readonly byte[] bytes;

    public static ByteString Empty
    {
        get { return empty; }
    }

    /// <summary>
    /// Private, so instances come only from the CopyFrom factories; the array is stored as given,
    /// without copying.
    /// </summary>
    private ByteString(byte[] bytes)
    {
        this.bytes = bytes;
    }

    public byte[] ToByteArray()
    {
        return bytes;
    }

    public static ByteString CopyFrom(params byte[] bytes)
    {
        // Clones the input, so later writes to the caller's array do not change this instance.
        return new ByteString((byte[])bytes.Clone());
    }

    public static ByteString CopyFrom(string text, Encoding encoding)
    {
        // No clone is needed here because GetBytes returns a newly allocated array.
        return new ByteString(encoding.GetBytes(text));
    }

    public static ByteString CopyFromUtf8(string text)
    {
        return CopyFrom(text, Encoding.UTF8);
    }

    public string ToString(Encoding encoding)
    {
        return encoding.GetString(bytes, 0, bytes.Length);
    }

    public string ToStringUtf8()
    {
        return ToString(Encoding.UTF8);
    }

    public IEnumerator<byte> GetEnumerator()
    {
        return ((IEnumerable<byte>)bytes).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Two nulls or the same object are equal; one null is not; otherwise lengths must match and
    /// then every byte, so {1,2} equals a separate {1,2} but not {1,2,0}.
    /// </summary>
    public static bool operator ==(ByteString lhs, ByteString rhs)
    {
        if (ReferenceEquals(lhs, rhs))
        {
            return true;
        }
        if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
        {
            return false;
        }
        if (lhs.bytes.Length != rhs.bytes.Length)
        {
            return false;
        }
        for (int i = 0; i < lhs.bytes.Length; i++)
        {
            if (lhs.bytes[i] != rhs.bytes[i])
            {
                return false;
            }
        }
        return true;
    }

    public static bool operator !=(ByteString lhs, ByteString rhs)
    {
        return !(lhs == rhs);
    }

    public override bool Equals(object obj)
    {
        // A non-ByteString argument becomes null through the cast, so the comparison yields false.
        return this == (obj as ByteString);
    }

    public override int GetHashCode()
    {
        // Seed 23, then hash*31+byte for each byte, wrapping on overflow; {1,2} gives 23*31+1=714,
        // then 714*31+2=22136. Equal contents always hash alike, matching ==.
        int hash = 23;
        for (int i = 0; i < bytes.Length; i++)
        {
            hash = hash * 31 + bytes[i];
        }
        return hash;
    }

    public bool Equals(ByteString other)
    {
        return this == other;
    }
}

/// <summary>
/// Signed span kept as whole seconds plus a nanosecond part; the properties accept any values, and
/// the range is only enforced when converting.
/// </summary>
internal sealed class Duration : IComparable<Duration>
{
    private const long MaxSeconds = 315576000000L;
    private const long MinSeconds = -315576000000L;
    private const int MaxNanos = 999999999;
    private const int MinNanos = -999999999;

    private long seconds;
    private int nanos;

    public long Seconds
    {
        get { return seconds; }
        set { seconds = value; }
    }

    public int Nanos
    {
        get { return nanos; }
        set { nanos = value; }
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as Duration);
    }

    public bool Equals(Duration other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Seconds != other.Seconds)
        {
            return false;
        }
        if (Nanos != other.Nanos)
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = 1;
        // Zero fields are skipped, so a zero Duration hashes to the seed 1.
        if (Seconds != 0L)
        {
            hash ^= Seconds.GetHashCode();
        }
        if (Nanos != 0)
        {
            hash ^= Nanos.GetHashCode();
        }
        return hash;
    }

    /// <summary>
    /// Both parts must lie within their bounds and must not have opposite signs: the sign product
    /// is -1 only then, so (1,-5) fails while (-1,-5), (0,-5) and (1,0) pass.
    /// </summary>
    internal static bool IsNormalized(long seconds, int nanos)
    {
        if (seconds < MinSeconds || seconds > MaxSeconds)
        {
            return false;
        }
        if (nanos < MinNanos || nanos > MaxNanos)
        {
            return false;
        }
        return Math.Sign(seconds) * Math.Sign(nanos) != -1;
    }

    public TimeSpan ToTimeSpan()
    {
        if (!IsNormalized(Seconds, Nanos))
        {
            throw new InvalidOperationException(vnydalay.kaikkoud("", 57695));
        }
        // One tick is 100 ns, so 2 s and 150 ns give 20000000+1 ticks, the 50 ns remainder
        // truncated toward zero; checked arithmetic throws OverflowException instead of wrapping.
        return TimeSpan.FromTicks(checked(Seconds * 10000000L + Nanos / 100));
    }

    public static Duration FromTimeSpan(TimeSpan timeSpan)
    {
        long ticks = timeSpan.Ticks;
        // C# division and remainder keep the dividend's sign, so -15000000 ticks split into -1 s
        // and -5000000 ticks, giving nanos -500000000 with matching signs. The checked block
        // covers both the cast and the multiply; a remainder of at most 9999999 times 100 stays
        // within int.
        long seconds = ticks / 10000000L;
        int nanos = checked((int)(ticks % 10000000L) * 100);
        return new Duration { Seconds = seconds, Nanos = nanos };
    }

    /// <summary>
    /// Orders by seconds, then nanos; a null argument sorts before every instance.
    /// </summary>
    public int CompareTo(Duration other)
    {
        if (other == null)
        {
            return 1;
        }
        if (Seconds < other.Seconds)
        {
            return -1;
        }
        if (Seconds > other.Seconds)
        {
            return 1;
        }
        if (Nanos < other.Nanos)
        {
            return -1;
        }
        if (Nanos > other.Nanos)
        {
            return 1;
        }
        return 0;
    }
}

/// <summary>
/// Point in time as seconds from the Unix epoch in UTC plus a nanosecond part.
/// </summary>
internal sealed class Timestamp : IComparable<Timestamp>
{
    private const long MinSeconds = -62135596800L;
    private const long MaxSeconds = 253402300799L;
    private const int MaxNanos = 999999999;

    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private long seconds;
    private int nanos;

    public long Seconds
    {
        get { return seconds; }
        set { seconds = value; }
    }

    public int Nanos
    {
        get { return nanos; }
        set { nanos = value; }
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as Timestamp);
    }

    public bool Equals(Timestamp other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Seconds != other.Seconds)
        {
            return false;
        }
        if (Nanos != other.Nanos)
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (Seconds != 0L)
        {
            hash ^= Seconds.GetHashCode();
        }
        if (Nanos != 0)
        {
            hash ^= Nanos.GetHashCode();
        }
        return hash;
    }

    /// <summary>
    /// Unlike Duration, nanos may never be negative here; seconds must stay within
    /// MinSeconds..MaxSeconds.
    /// </summary>
    private static bool IsNormalized(long seconds, int nanos)
    {
        if (nanos < 0 || nanos > MaxNanos)
        {
            return false;
        }
        if (seconds < MinSeconds)
        {
            return false;
        }
        return seconds <= MaxSeconds;
    }

    public DateTime ToDateTime()
    {
        if (!IsNormalized(Seconds, Nanos))
        {
            throw new InvalidOperationException(vnydalay.kaikkoud("", 59341));
        }
        DateTime epoch = UnixEpoch;
        // The result has UTC kind, taken from the epoch. Seconds 60 and Nanos 250 give the epoch
        // plus one minute plus 2 ticks, dropping the last 50 ns.
        return epoch.AddSeconds((double)Seconds).AddTicks((long)(Nanos / 100));
    }

    /// <summary>
    /// Same ordering as Duration: seconds, then nanos, with null first.
    /// </summary>
    public int CompareTo(Timestamp other)
    {
        if (other == null)
        {
            return 1;
        }
        if (Seconds < other.Seconds)
        {
            return -1;
        }
        if (Seconds > other.Seconds)
        {
            return 1;
        }
        if (Nanos < other.Nanos)
        {
            return -1;
        }
        if (Nanos > other.Nanos)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Two nulls are equal; a null left side equals only a null right side; otherwise Equals
    /// decides, and it returns false for a null argument.
    /// </summary>
    public static bool operator ==(Timestamp a, Timestamp b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator !=(Timestamp a, Timestamp b)
    {
        return !(a == b);
    }
}

/// <summary>
/// Carries a numeric code next to the message, with an optional inner exception.
/// </summary>
internal sealed class RequestException : Exception
{
    private readonly int code;

    public int Code
    {
        get { return code; }
    }

    public RequestException(string message, int code, Exception innerException = null)
        : base(message, innerException)
    {
        this.code = code;
    }
}

internal static class WmiHelper
{
    /// <summary>
    /// Returns one string per WMI object, built from the named properties in the given order. Null
    /// or empty values are skipped, and objects whose joined text is empty are left out entirely.
    /// </summary>
    public static string[] GetPropertyValues(string query, params string[] propertyNames)
    {
        if (query == null)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 60024));
        }
        if (propertyNames == null)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 61120));
        }

        List<string> results = new List<string>();
        // The using blocks dispose the searcher and the result collection once every object has
        // been read.
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
        using (ManagementObjectCollection collection = searcher.Get())
        {
            foreach (ManagementObject managementObject in collection)
            {
                try
                {
                    StringBuilder builder = new StringBuilder();
                    for (int i = 0; i < propertyNames.Length; i++)
                    {
                        object value = managementObject.GetPropertyValue(propertyNames[i]);
                        if (value != null)
                        {
                            string text = value.ToString();
                            if (text.Length > 0)
                            {
                                // The separator depends on the property's index, not on whether
                                // text was already written. With names {A,B}, an empty A and a B
                                // of "x", the result is the separator followed by "x".
                                if (i > 0)
                                {
                                    builder.Append(vnydalay.kaikkoud("", 60473));
                                }
                                builder.Append(text);
                            }
                        }
                    }
                    string joined = builder.ToString();
                    if (!string.IsNullOrEmpty(joined))
                    {
                        results.Add(joined);
                    }
                }
                catch (ManagementException)
                {
                }
            }
        }
        return results.ToArray();
    }

    /// <summary>
    /// Lazy iterator: the null check and the query itself run only on the first MoveNext, not at
    /// the call, and the searcher, collection and enumerator are disposed when enumeration ends or
    /// the caller disposes it early.
    /// </summary>
    public static IEnumerable<Dictionary<string, object>> GetObjects(string query)
    {
        if (query == null)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 59326));
        }

        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
        using (ManagementObjectCollection collection = searcher.Get())
        using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = collection.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                ManagementObject managementObject = (ManagementObject)enumerator.Current;
                Dictionary<string, object> properties = new Dictionary<string, object>();
                try
                {
                    foreach (PropertyData property in managementObject.Properties)
                    {
                        object value = property.Value;
                        if (value != null)
                        {
                            // Null-valued properties are omitted, so a missing key means the value
                            // was null or not present.
                            properties[property.Name] = value;
                        }
                    }
                }
                catch (ManagementException)
                {
                }
                // Still yielded after a ManagementException, so a dictionary may hold only the
                // properties read before the failure.
                yield return properties;
            }
        }
    }
}
