/*
 * Passes a key string and a limit, which defaults to 10000, to cwycbbcq.gaeqycgm unchanged and
 * returns its string result.
 */
#pragma warning disable CS1591
#nullable disable
internal sealed class KeyEncoder
{
  public static string Encode(string key, int limit = 10000)
  {
    object[] args = new object[] { key, limit };
    return (string) cwycbbcq.gaeqycgm(7800823, null, null, args);
  }

  public KeyEncoder()
  {
  }
}
