/*
 * Static helpers for license byte and text handling, each forwarding to Dispatcher2.Invoke under
 * its own key. The static constructor makes one dispatched call before the first member runs. The
 * readonly _alphabet and _table fields have no initializer, and CombineBytes is private, so its
 * only callers sit inside this class's dispatched code.
 */
using Torsavex.Licensing;

static class LicenseHelper
{
    private static readonly string _alphabet;
    private static readonly int[] _table;
    public static byte[] ToByteArray(string[] values)
    {
        return (byte[])Dispatcher2.Invoke("\uE240", new object[] { values });
    }
    public static string FormatBlock(int size, byte[] data)
    {
        return (string)Dispatcher2.Invoke("\uE241", new object[] { size, data });
    }
    public static int CountChars(string text)
    {
        return (int)Dispatcher2.Invoke("\uE242", new object[] { text });
    }
    public static bool MatchesBytes(string text, byte[] data)
    {
        return (bool)Dispatcher2.Invoke("\uE243", new object[] { text, data });
    }
    public static string SliceText(string text, int length)
    {
        return (string)Dispatcher2.Invoke("\uE244", new object[] { text, length });
    }
    /// <summary>
    /// Passes the system information source and the component selection through to the dispatcher
    /// unchanged, as a pair.
    /// </summary>
    public static byte[] ComputeHardwareFingerprint(ISystemInformation systemInformation, HardwareComponents components)
    {
        return (byte[])Dispatcher2.Invoke("\uE245", new object[] { systemInformation, components });
    }
    private static byte[] CombineBytes(byte[] first, byte[] second)
    {
        return (byte[])Dispatcher2.Invoke("\uE246", new object[] { first, second });
    }
    /// <summary>
    /// Runs once before the first use of any helper, so every helper call happens after this
    /// dispatched setup.
    /// </summary>
    static LicenseHelper()
    {
        Dispatcher2.Invoke("\uE247", new object[0]);
    }
}
