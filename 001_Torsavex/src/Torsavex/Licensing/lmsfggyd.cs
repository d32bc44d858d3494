/*
 * Static factory that produces lmsfggyc instances from one of three inputs: an ECDsaKeySize, a
 * public key byte array, or a data byte array. Each method wraps its single argument in an object
 * array, passes it to lmsfghnk.obehuwzq with no target and its own id, and casts the result to
 * lmsfggyc.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Management;

namespace Torsavex.Licensing
{
    internal static class lmsfggyd
    {
        #region Factory methods

        public static lmsfggyc CreateSignature(ECDsaKeySize size)
        {
            return (lmsfggyc)lmsfghnk.obehuwzq(4083830, null, null, new object[] { size });
        }

        public static lmsfggyc CreateSignature(byte[] publicKey)
        {
            return (lmsfggyc)lmsfghnk.obehuwzq(4085576, null, null, new object[] { publicKey });
        }

        public static lmsfggyc CreateSignatureFromData(byte[] data)
        {
            return (lmsfggyc)lmsfghnk.obehuwzq(4085180, null, null, new object[] { data });
        }

        #endregion
    }
}
