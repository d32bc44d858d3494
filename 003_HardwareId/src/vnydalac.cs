/*
 * Turns a DateTimeOffset into whole Unix seconds plus a nanosecond count taken from its
 * millisecond fraction.
 */
#nullable enable
using System;

internal struct vnydalac {
    public long sammnywj;
    public long sammnywk;

    public static implicit operator vnydalac(DateTimeOffset dateTime) {
        vnydalac result = new vnydalac();
        result.sammnywj = dateTime.ToUnixTimeSeconds();
        // For example, 1234 ms leaves 234, which becomes 234000000 nanoseconds.
        result.sammnywk = 1000000 * (dateTime.ToUnixTimeMilliseconds() % 1000);
        return result;
    }
}
