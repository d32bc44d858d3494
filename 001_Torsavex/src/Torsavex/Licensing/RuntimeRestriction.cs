/*
 * Exposes one static Reset that passes its own method handle to Interpreter.Invoke, with no
 * instance and no arguments.
 */
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class RuntimeRestriction
    {
        public static void Reset()
        {
            Interpreter.Invoke(4532655, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RuntimeRestriction).TypeHandle), null, null);
        }
    }
}
