/*
 * Formats text through a static VirtualMachine.Invoke call, passing a limit that defaults to
 * 10000.
 */
namespace Torsavex.Licensing;

internal sealed class TextFormatter
{
    public static string Format(string text, int limit = 10000)
    {
        return (string)VirtualMachine.Invoke(4092769, null, null, new object[] { text, limit });
    }
}
