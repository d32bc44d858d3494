using System;
using BeltaTo.Tools.Licensing.Hardware;

namespace CheckLicense
{
    internal static class Program
    {
        private static int Main()
        {
            bool valid = new LicenseChecker().CheckLicense();
            Console.WriteLine(valid ? "Licence valid." : "Licence not valid.");
            return valid ? 0 : 1;
        }
    }
}
