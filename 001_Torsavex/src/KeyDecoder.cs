/*
 * Passes a key string and a limit, which defaults to 10000, to cwycbbcq.gaeqycgm unchanged and
 * returns its string result.
 */
#pragma warning disable CS1591
#nullable disable
internal sealed class KeyDecoder
{
    public static string Decode(string key, int limit = 10000)
    {
        object[] args = new object[] { key, limit };
        return (string)cwycbbcq.gaeqycgm(7799943, null, null, args);
    }

    public KeyDecoder()
    {
    }
}
