/*
 * Offers a single Verify method that takes an algorithm name, data and key bytes, passes them with
 * this instance to cwycbbcq.gaeqycgm, and unboxes the result as bool.
 */
namespace Torsavex.Licensing.Core
{
    internal sealed class SignatureVerifier
    {
        #region Instance Constructors
        public SignatureVerifier()
        {
        }
        #endregion

        #region Methods
        public bool Verify(string algorithmName, byte[] data, byte[] keyData)
        {
            return (bool)cwycbbcq.gaeqycgm(7979209, null, this, new object[] { algorithmName, data, keyData });
        }
        #endregion
    }
}
