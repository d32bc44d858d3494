/*
 * Subclass of cwycbaur that keeps a byte array and an integer index for each instance; the static
 * From factory and both NextBytes overloads pass their arguments to cwycbbcq.gaeqycgm.
 */
using System.Security.Cryptography;

namespace Torsavex.Licensing.Core
{
    internal sealed class FixedRandom : cwycbaur
    {
        #region Instance Fields
        private byte[] data;
        /// <summary>
        /// Starts at zero, the default for an int field, because the constructor sets only data.
        /// </summary>
        private int index;
        #endregion

        #region Instance Constructors
        /// <summary>
        /// Private, so outside code gets instances through From; the array reference is stored as
        /// it is.
        /// </summary>
        private FixedRandom(byte[] data)
        {
            this.data = data;
        }
        #endregion

        #region Static
        public static FixedRandom From(params byte[][] values)
        {
            return (FixedRandom)cwycbbcq.gaeqycgm(7932516, null, null, new object[] { values });
        }
        #endregion

        #region Overrides
        public override void NextBytes(byte[] buffer)
        {
            cwycbbcq.gaeqycgm(7937271, null, this, new object[] { buffer });
        }

        public override void NextBytes(byte[] buffer, int offset, int count)
        {
            cwycbbcq.gaeqycgm(7937789, null, this, new object[] { buffer, offset, count });
        }
        #endregion
    }
}
