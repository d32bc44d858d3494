/*
 * Declares an internal sealed class holding a private static, parameterless Sign method.
 */
namespace LicenseSigningTool
{
    internal sealed class Module1
    {
        private static void Sign()
        {
        }
    }
}
