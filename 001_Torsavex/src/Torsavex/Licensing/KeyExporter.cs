/*
 * Builds a yujlvfxo from a name and key bytes taken from the wrapped yujlvfzi.
 */
using System;
namespace Torsavex.Licensing
{
    internal sealed class KeyExporter : yujlvfxp
    {
        private yujlvfzi sourceKey;

        public KeyExporter(yujlvfzi sourceKey)
        {
            this.sourceKey = sourceKey;
        }

        public yujlvfxo vqotyudp()
        {
            string name;
            byte[] key;
            // When uftgvylk is set, the name is the algorithm string chosen by GetKeyData plus a
            // fixed suffix and the bytes come from that key info; otherwise a fixed name is used
            // with bytes from yujlvfxe.rqfumyfb.
            if (sourceKey.uftgvylk)
            {
                key = GetKeyData(sourceKey, out string algorithm);
                name = algorithm + yujlvgfv.wlwbpyjg("", 60292);
            }
            else
            {
                name = yujlvgfv.wlwbpyjg("", 58115);
                key = yujlvfxe.rqfumyfb(sourceKey).msuidugg();
            }
            return new yujlvfxo(name, key);
        }

        private byte[] GetKeyData(yujlvfzi sourceKey, out string algorithm)
        {
            yujlvgfk keyInfo = yujlvfxy.qqjvdncl(sourceKey);
            yujlvgdi algorithmId = keyInfo.hwnlsvew.dkobjfbt;
            // Three algorithm identifiers are accepted: the first maps to one name, the other two
            // share another, and any other identifier throws ArgumentException naming the key's
            // runtime type.
            if (algorithmId.Equals(yujlvgfj.ahvqkwuv))
            {
                algorithm = yujlvgfv.wlwbpyjg("", 60166);
            }
            else if (!algorithmId.Equals(yujlvgfo.ybtnwspg) && !algorithmId.Equals(yujlvgex.bfbafhxw))
            {
                throw new ArgumentException(yujlvgfv.wlwbpyjg("", 62094) + sourceKey.GetType().FullName);
            }
            else
            {
                algorithm = yujlvgfv.wlwbpyjg("", 62681);
            }
            return keyInfo.hwnlsvex.msuiduge();
        }
    }
}
