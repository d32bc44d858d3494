/*
 * Sanitizes text through a static VirtualMachine.Invoke call, passing a limit that defaults to
 * 10000.
 */
namespace Torsavex.Licensing;

internal sealed class TextSanitizer
{
    public static string Sanitize(string text, int limit = 10000)
    {
        return (string)VirtualMachine.Invoke(4093000, null, null, new object[] { text, limit });
    }
}
