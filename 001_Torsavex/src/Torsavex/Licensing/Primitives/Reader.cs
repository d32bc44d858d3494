/*
 * Reader over a TextReader, which is handed to DocumentReader's constructor. The public ReadStream
 * and the private helpers for hardware ids and the stream signature each forward to
 * Interpreter.Invoke with this instance as the target. Each helper takes a Document in a
 * one-element argument array and casts the result to HardwareId where that is the declared type.
 */
namespace Torsavex.Licensing.Primitives
{
    using System.IO;
    using System.Reflection;

    internal sealed class Reader : DocumentReader
    {
        public Reader(TextReader reader)
            : base(reader)
        {
        }

        public object ReadStream()
        {
            return Interpreter.Invoke(4777721, null, this, null);
        }

        private HardwareId ReadHardwareId(Document document)
        {
            object[] objArray = new object[] { document };
            return (HardwareId)Interpreter.Invoke(4777916, null, this, objArray);
        }

        private HardwareId ReadCorporateHardwareId(Document document)
        {
            object[] objArray = new object[] { document };
            return (HardwareId)Interpreter.Invoke(4778188, null, this, objArray);
        }

        private object ReadStreamSignature(Document document)
        {
            object[] objArray = new object[] { document };
            // Unlike the other helpers, this one also passes its own method, resolved against the
            // runtime type through GetType().
            return Interpreter.Invoke(4779707, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, objArray);
        }
    }
}
