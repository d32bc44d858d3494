/*
 * lmsfghfl subtype that holds one byte array and an Int32 position; since its constructor is
 * private, code outside the class obtains instances through Create. Create and both NextBytes
 * overloads forward to lmsfghnk.obehuwzq, and Create passes the whole params array as a single
 * element.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class lmsfggym : lmsfghfl
    {
        private byte[] buffer;
        private Int32 position;

        private lmsfggym(byte[] publicKey)
        {
            this.buffer = publicKey;
        }

        public static lmsfggym Create(params byte[][] publicKeys)
        {
            return (lmsfggym)lmsfghnk.obehuwzq(4038575, null, null, new object[] { publicKeys });
        }

        #region Methods

        public override void NextBytes(byte[] data)
        {
            lmsfghnk.obehuwzq(4037766, null, this, new object[] { data });
        }

        /// <summary>
        /// This overload passes data, offset and length together, while the one-argument overload
        /// passes only data under a different id.
        /// </summary>
        public override void NextBytes(byte[] data, Int32 offset, Int32 length)
        {
            lmsfghnk.obehuwzq(4063104, null, this, new object[] { data, offset, length });
        }
        #endregion
    }
}
