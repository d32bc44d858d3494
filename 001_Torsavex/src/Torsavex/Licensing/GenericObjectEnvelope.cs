/*
 * A report over one node whose Dump resolves its own method against the runtime type and passes
 * it, with the instance and no arguments, to VirtualMachine.Invoke.
 */
using System.Reflection;

namespace Torsavex.Licensing;

internal sealed class GenericObjectEnvelope : ReportBase
{
    public GenericObjectEnvelope(ObjectNode reportNode) : base(reportNode)
    {
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4150275, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }
}
