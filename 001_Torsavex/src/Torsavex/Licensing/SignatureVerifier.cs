/*
 * Checks a signature over a text and byte payload by forwarding all three inputs to
 * VirtualMachine.Execute and returning the boxed bool.
 */
namespace Torsavex.Licensing
{
	internal sealed class SignatureVerifier
    {
        public bool Verify(string text, byte[] data, byte[] signature)
        {
            var args = new object[] {text, data, signature};
            return (bool)VirtualMachine.Execute(5312816, null, this, args);
        }
    }
}
