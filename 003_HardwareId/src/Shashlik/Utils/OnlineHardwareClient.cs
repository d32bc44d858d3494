/*
 * Keeps a site root, which must not be null, an exception that may be null, and an RSA private key
 * string that can be set but not read back from outside.
 */
using System;

////ReSharper disable once CheckNamespace 
namespace Shashlik.Utils
{
    /// <summary>
    /// 远程获取在线硬件信息
    /// </summary>
    internal sealed class OnlineHardwareClient
    {
        private string _siteRoot;
        private string _rsaPrivateKey;
        private Exception _ex;

        public string RsaPrivateKey
        {
            set => _rsaPrivateKey = value;
        }

        public OnlineHardwareClient(string siteRoot,Exception ex)
        {
            if (siteRoot == null)
                throw new ArgumentNullException(nameof(siteRoot));
            this._siteRoot = siteRoot;
            this._ex       = ex;
        }

    }
}
