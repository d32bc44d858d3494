/*
 * Mirrors the native timespec pair of two longs. One tick is 100 ns, so a sub-second remainder of
 * 2,500,000 ticks gives 250,000,000 ns.
 */
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
  internal struct Timespec
  {
    public long Seconds;
    public long Nanoseconds;

    public static explicit operator Timespec(System.DateTimeOffset time)
    {
      Timespec timespec;
      timespec.Seconds = time.ToUnixTimeSeconds();
      timespec.Nanoseconds = time.UtcTicks % System.TimeSpan.TicksPerSecond * 100;
      return timespec;
    }
  }
}
