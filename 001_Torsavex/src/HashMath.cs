/*
 * Two static helpers over ulong values box their arguments and return the ulong that
 * cwycbbcq.gaeqycgm produces, passing no instance.
 */
#pragma warning disable CS1591
#nullable disable
internal static class HashMath
{
  public static ulong Multiply(ulong value, int factor)
  {
    object[] args = new object[] { value, factor };
    // Unboxing to ulong throws if the call returns anything other than a boxed ulong.
    return (ulong) cwycbbcq.gaeqycgm(8005090, null, null, args);
  }

  public static ulong Hash(byte[] data, int length)
  {
    object[] args = new object[] { data, length };
    return (ulong) cwycbbcq.gaeqycgm(7998086, null, null, args);
  }
}
