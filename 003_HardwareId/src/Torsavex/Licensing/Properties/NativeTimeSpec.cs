/*
 * Converts a DateTimeOffset to Unix seconds plus a nanosecond part of millisecond precision; for
 * example, 1.234 s after the epoch gives Seconds 1 and Nanoseconds 234,000,000.
 */
using System;

namespace Torsavex.Licensing.Properties {
    internal struct NativeTimeSpec {
        public long Seconds;
        public long Nanoseconds;

        public static implicit operator NativeTimeSpec(DateTimeOffset dateTime) {
            return new NativeTimeSpec {
                Seconds = dateTime.ToUnixTimeSeconds(),
                Nanoseconds = (dateTime.ToUnixTimeMilliseconds() % 1000) * 1000000
            };
        }
    }
}
