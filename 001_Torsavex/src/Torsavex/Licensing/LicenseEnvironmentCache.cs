/*
 * Stores two token values and two byte arrays; the byte-array constructor builds the object by
 * handing a binary reader over those bytes to Read.
 */
using System.IO;

namespace Torsavex.Licensing
{
    internal sealed partial class LicenseEnvironmentCache
    {
        private uint _endToken;
        private uint _startToken;
        private byte[] _cacheBlob;
        private byte[] _hashSig;
        public LicenseEnvironmentCache() { }
        public LicenseEnvironmentCache(byte[] b)
        {
            Read(new System.IO.BinaryReader(new System.IO.MemoryStream(b)));
        }
    }
}
