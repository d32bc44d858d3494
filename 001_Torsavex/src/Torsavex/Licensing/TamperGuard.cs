using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Exposes one static check that forwards to kqbemosj.uivysoxr with its own MethodBase and no
    /// target or arguments.
    /// </summary>
    internal sealed class TamperGuard
    {
        public static void Verify()
        {
            kqbemosj.uivysoxr(4095980, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(TamperGuard).TypeHandle), null, null);
        }
    }
}
