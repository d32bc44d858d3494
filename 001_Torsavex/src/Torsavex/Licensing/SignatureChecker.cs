/*
 * Holds no state, and Check passes text, data and signature to xigutmjg.qxuvogwr and returns the
 * result as a bool.
 */
namespace Torsavex.Licensing
{
    internal sealed class SignatureChecker
    {
        public SignatureChecker()
        {
        }
        public bool Check(
            string text,
            byte[] data,
            byte[] signature)
        {
            object[] arguments = new object[] { text, data, signature };
            return (bool)
                xigutmjg.qxuvogwr(5721176, null, this, arguments);
        }
    }
}
