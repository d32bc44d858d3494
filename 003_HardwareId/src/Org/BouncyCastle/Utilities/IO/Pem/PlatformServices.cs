using System.Runtime.InteropServices;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    internal sealed class PlatformServices
    {
        public static void Register()
        {
            xcjfowcu shellRuntime = null;
            xcjfowby browserRuntime = null;
            xcjfowci xdgRuntime = null;

            xcjfowcz solution = xcjfowcz.qtebpicz;

            solution.abngxtlc(typeof(xcjfowcc<xcjfowgf>), new xcjfowgh());
            solution.abngxtlc(typeof(xcjfowcc<xcjfowhh>), new xcjfowhj());

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                shellRuntime = new xcjfowiz();
                browserRuntime = new xcjfowiw();
                xdgRuntime = new xcjfowix();
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                shellRuntime = new xcjfowjk();
                browserRuntime = new xcjfowjh();
                xdgRuntime = new xcjfowji();
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                shellRuntime = new xcjfowjp();
                browserRuntime = new xcjfowjm();
                xdgRuntime = new xcjfowjn();
            }
            if (shellRuntime != null)
            {
                xcjfowcz.qtebpicz.abngxtlc(typeof(xcjfowcu), shellRuntime);
            }

            if (browserRuntime != null)
            {
                xcjfowcz.qtebpicz.abngxtlc(typeof(xcjfowby), browserRuntime);
            }

            if (xdgRuntime != null)
            {
                xcjfowcz.qtebpicz.abngxtlc(typeof(xcjfowci), xdgRuntime);
            }
        }
    }
}
