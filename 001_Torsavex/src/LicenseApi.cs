/*
 * Exposes one static validation call that passes a restriction and environment information to
 * VirtualMachine.Invoke with no target and returns the string it yields.
 */
using Torsavex.Licensing;

internal static class LicenseApi
{
    public static string PerformLicenseApiValidation(Restriction restriction, IEnvironmentInformation env)
    {
        var args = new object[]{
            restriction,
            env
        };
        return (string)VirtualMachine.Invoke(3264080, null, null, args);
    }
}
