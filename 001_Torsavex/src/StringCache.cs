/*
 * Maps an int or ulong key and a string to a string, and tries to produce an int or ulong from a
 * key and value string. Each method forwards its boxed arguments to cwycbbcq.gaeqycgm with no
 * instance.
 */
#pragma warning disable CS1591
#nullable disable
internal static class StringCache
{
    public static string Get(int key, string value)
    {
        object[] args = new object[] { key, value };
        return (string)cwycbbcq.gaeqycgm(8097189, null, null, args);
    }

    public static string GetByLongKey(ulong key, string value)
    {
        object[] args = new object[] { key, value };
        return (string)cwycbbcq.gaeqycgm(8097762, null, null, args);
    }

    public static bool TryGetInt32(string key, string value, out int result)
    {
        result = 0;
        // result is boxed into args[2] and unboxed back after the call. That throws
        // NullReferenceException if the slot was set to null, and InvalidCastException if it holds
        // anything other than a boxed int.
        object[] args = new object[] { key, value, result };
        bool found = (bool)cwycbbcq.gaeqycgm(8122554, null, null, args);
        result = (int)args[2];
        return found;
    }

    public static bool TryGetUInt64(string key, string value, out ulong result)
    {
        result = 0UL;
        // Uses the same copy-back as TryGetInt32, except that the slot must hold a boxed ulong.
        object[] args = new object[] { key, value, result };
        bool found = (bool)cwycbbcq.gaeqycgm(8123246, null, null, args);
        result = (ulong)args[2];
        return found;
    }
}
