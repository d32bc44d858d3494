using System.Runtime.InteropServices;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    internal static class PlatformProcessFactory
    {
        internal static xcjfowdf Create(string target, bool option = false)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return new xcjfowjo(target, option);
            }
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return new xcjfowjj(target, option);
            }
            return new xcjfowiy(target);
        }
    }
}
