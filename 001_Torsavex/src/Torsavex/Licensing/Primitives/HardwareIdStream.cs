/*
 * Wraps one HardwareId and turns it into a Document through GetDocument, which forwards to
 * Interpreter.Invoke with this instance as the target.
 */
namespace Torsavex.Licensing.Primitives
{
    internal sealed class HardwareIdStream : DocumentSource
    {
        private HardwareId _hardwareId;

        public HardwareIdStream(HardwareId hardwareId)
        {
            _hardwareId = hardwareId;
        }

        public Document GetDocument()
        {
            return (Document)Interpreter.Invoke(4776489, null, this, null);
        }

        private byte[] LoadHardwareId(HardwareId input, out string contextName)
        {
            contextName = null;

            // contextName travels in the argument array and is read back from slot 1 after the
            // call, which is how the out parameter gets its value.
            object[] args = new object[] { input, contextName };
            var data = (byte[])Interpreter.Invoke(4776961, null, this, args);
            contextName = (string)args[1];
            
            return data;
        }
    }
}
