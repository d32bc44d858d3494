/*
 * Holds a time as whole Unix seconds plus nanoseconds in sequential layout; 1.25 s after the epoch
 * converts to Seconds 1 and Nanoseconds 250000000, dropping sub-millisecond precision.
 */
using System;

namespace Torsavex.Licensing;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct UnixTimeSpec
{
    public long Seconds;
    public long Nanoseconds;

    public static implicit operator UnixTimeSpec(DateTimeOffset dateTime)
    {
        return new UnixTimeSpec()
        {
            Seconds = dateTime.ToUnixTimeSeconds(),
            Nanoseconds = (dateTime.ToUnixTimeMilliseconds() % 1000) * 1000000
        };
    }
}
