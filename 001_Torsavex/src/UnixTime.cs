using System;

/// <summary>
/// Represents a point in time as Unix seconds and nanoseconds, converted from a .NET DateTimeOffset.
/// </summary>
internal struct UnixTime
{
        public long Seconds;

        public long Nanos;

        public static implicit operator UnixTime(DateTimeOffset dateTime)
        {
            UnixTime ret = new UnixTime();
            ret.Seconds = dateTime.ToUnixTimeSeconds();
            ret.Nanos = 1000000L * (dateTime.ToUnixTimeMilliseconds() % 1000);
            return ret;
        }
}
