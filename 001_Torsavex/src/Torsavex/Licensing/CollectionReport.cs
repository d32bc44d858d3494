/*
 * A report over one node whose Dump resolves its own method against the runtime type and passes
 * it, with the instance, to VirtualMachine.Invoke.
 */
using System.Reflection;

namespace Torsavex.Licensing;

internal sealed class CollectionReport : ReportBase
{
    public CollectionReport(ObjectNode reportNode) : base(reportNode)
    {
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4166627, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }
}
