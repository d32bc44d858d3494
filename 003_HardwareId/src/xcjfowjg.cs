/*
 * Splits a DateTimeOffset into Unix seconds and a millisecond remainder scaled to nanoseconds; for
 * example, 1234 ms after the epoch gives 1 and 234000000.
 */
using System;

internal struct xcjfowjg
{
    public long voiqtsnp;
    public long voiqtsnq;

    public static implicit operator xcjfowjg(DateTimeOffset dateTime)
    {
        var value = new xcjfowjg();
        value.voiqtsnp = dateTime.ToUnixTimeSeconds();
        value.voiqtsnq = 1000000L * (dateTime.ToUnixTimeMilliseconds() % 1000L);
        return value;
    }
}
