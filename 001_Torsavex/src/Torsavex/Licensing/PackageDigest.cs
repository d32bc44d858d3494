using System.Security.Cryptography;
using DigestEngine = Org.BouncyCastle.Crypto.Digests.Sha512Digest;

namespace Torsavex.Licensing
{
    /// <summary>
    /// HashAlgorithm wrapper that forwards all data to a DigestEngine; Initialize resets the engine
    /// so one instance can compute several hashes.
    /// </summary>
    internal sealed class PackageDigest : HashAlgorithm
    {
        private DigestEngine engine;

        public PackageDigest()
        {
            engine = new DigestEngine();
        }

        /// <summary>
        /// Initializes a hash algorithm object
        /// </summary>
        public override void Initialize()
        {
            engine.Reset();
        }

        /// <summary>
        /// Hashes part of the package parts generating the hash value
        /// </summary>
        /// <param name="array">Input part of package parts</param>
        /// <param name="ibStart">Starting index for hashing</param>
        /// <param name="cbSize">Size to hash</param>
        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            engine.BlockUpdate(array, ibStart, cbSize);
        }

        /// <summary>
        /// Gets the hash value calculating remaining hash value internally
        /// </summary>
        /// <returns>Hash value calculating remaining hash value internally</returns>
        protected override byte[] HashFinal()
        {
            // The output length comes from IntegerTable, and engine.DoFinal writes into this buffer
            // starting at offset 0, so the buffer must be at least as long as the engine's output.
            var hash = new byte[IntegerTable.Get(4)];
            engine.DoFinal(hash, 0);
            return hash;
        }

        public override string ToString()
        {
            return "Torsavex.Licensing.PackageDigest";
        }
    }
}
