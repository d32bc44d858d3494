/*
 * A report over one node whose Dump passes its resolved method and the instance, with no
 * arguments, to VirtualMachine.Invoke.
 */
using System.Reflection;

namespace Torsavex.Licensing;

internal sealed class GenericReport : ReportBase
{
    public GenericReport(ObjectNode reportNode) : base(reportNode)
    {
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4150697, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }
}
