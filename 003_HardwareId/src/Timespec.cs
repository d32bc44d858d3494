/*
 * Converts a DateTimeOffset into Unix seconds plus sub-second nanoseconds, at millisecond
 * precision.
 */
using System;

internal struct Timespec
{
  public long Seconds;

  public long Nanoseconds;

  public static implicit operator Timespec(DateTimeOffset dateTime)
  {
    Timespec result = new Timespec();
    result.Seconds = dateTime.ToUnixTimeSeconds();
    // For example, 1500 ms after the epoch gives 1 second and 500000000 nanoseconds.
    result.Nanoseconds = 1000000L * (dateTime.ToUnixTimeMilliseconds() % 1000L);
    return result;
  }
}
