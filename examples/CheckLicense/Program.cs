using BeltaTo.Tools.Licensing.Hardware;

namespace CheckLicense
{
    internal static class Program
    {
        private static int Main()
        {
            return new LicenseChecker().CheckLicense() ? 0 : 1;
        }
    }
}
