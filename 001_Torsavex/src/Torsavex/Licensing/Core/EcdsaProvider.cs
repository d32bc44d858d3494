/*
 * Each instance holds a cwycbaur object and a cwycbanj parameter object, and offers export,
 * import, generate, sign and verify operations on cwycbanr keys and byte data. Every member passes
 * this instance and its arguments to cwycbbcq.gaeqycgm under a separate numeric selector, so the
 * state set in the constructor is reachable by those calls through the instance.
 */
using System.IO.Compression;
using System.Security.Cryptography;

namespace Torsavex.Licensing.Core
{
    internal sealed class EcdsaProvider
    {
        #region ECDsa Members
        private cwycbaur random;
        /// <summary>
        /// Stored as given by the constructor, with no null check.
        /// </summary>
        private cwycbanj parameters;
        #endregion

        #region Instance Members
        public cwycbanj Parameters
        {
            get { return (cwycbanj)cwycbbcq.gaeqycgm(7979280, null, this, null); }
        }
        #endregion

        #region Instance Constructors
        public EcdsaProvider(cwycbanj parameters)
        {
            this.random = new cwycbaur();
            this.parameters = parameters;
        }
        #endregion

        #region Instance Methods
        public byte[] Export(cwycbanr key)
        {
            return (byte[])cwycbbcq.gaeqycgm(7980124, null, this, new object[] { key });
        }

        public cwycbanr Import(byte[] data)
        {
            return (cwycbanr)cwycbbcq.gaeqycgm(7984753, null, this, new object[] { data });
        }

        public cwycbanr Generate()
        {
            return (cwycbanr)cwycbbcq.gaeqycgm(7980774, null, this, null);
        }

        public byte[] Sign(string hashAlgorithmName, byte[] data)
        {
            return (byte[])cwycbbcq.gaeqycgm(7982149, null, this, new object[] { hashAlgorithmName, data });
        }

        public bool Verify(string hashAlgorithmName, byte[] data, byte[] signature)
        {
            // The (bool) cast unboxes the returned object, so a null or non-bool result throws
            // instead of giving false.
            return (bool)cwycbbcq.gaeqycgm(7982898, null, this, new object[] { hashAlgorithmName, data, signature });
        }
        #endregion
    }
}
