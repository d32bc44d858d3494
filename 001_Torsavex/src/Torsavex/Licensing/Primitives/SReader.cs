/*
 * Opens a SignedReader for a path through Interpreter.Invoke. Signature checking is requested only
 * when verifySignature is passed as true.
 */
namespace Torsavex.Licensing.Primitives
{
    internal static class SReader
    {
        internal static SignedReader Open(string path, bool verifySignature = false)
        {
            object[] objArray = new object[] { path, verifySignature };
            return (SignedReader)Interpreter.Invoke(4532750, null, null, objArray);
        }
    }
}
