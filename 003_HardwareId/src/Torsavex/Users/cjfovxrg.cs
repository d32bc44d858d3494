/*
 * Exposes read-only values as properties, most forwarded from static members of cjfovxkw or from a
 * lazily created cjfovxle, plus whether the process runs as 64-bit.
 */
using System;
using System.Threading;

namespace Torsavex.Users
{
    internal sealed class cjfovxrg : cjfovxjs
    {
        private cjfovxle licenseInfo;

        public bool utemjxdm => qrogiivh.nsdcbosv;

        public string utemjxdn => qrogiivh.nsdcbosw;

        public bool utemjxdo => cjfovxkw.kdmmdskn(default(DateTime?));

        public string utemjxdq => cjfovxkw.mxshobfx;

        public string utemjxds => cjfovxkw.mxshobfx;

        public int utemjxdp => cjfovxkw.mxshobfz;

        public string utemjxdr => cjfovxkw.mxshobfy;

        public bool utemjxdt => Environment.Is64BitProcess;

        internal cjfovxle qrogiivh
        {
            get
            {
                if (licenseInfo == null)
                {
                    // CompareExchange stores the new instance only while the field is still null.
                    // Threads racing on first access therefore all return the same object, and any
                    // extra instance is dropped.
                    Interlocked.CompareExchange(ref licenseInfo, new cjfovxle(), null);
                }

                return licenseInfo;
            }
        }

        public string xuexbmoe(cjfovxka item)
        {
            return item != null ? item.xqjbuwuq : string.Empty;
        }
    }
}
