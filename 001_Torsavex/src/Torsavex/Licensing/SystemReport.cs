/*
 * A system report that stores its options and forwards Dump, and the per-node EmitLogicalDevice
 * writer, to VirtualMachine.Invoke with the instance.
 */
using System.Reflection;

namespace Torsavex.Licensing;

internal sealed class SystemReport : ReportBase
{
    private SystemReportOptions options;

    /// <summary>
    /// The constructor does not set this field, so it starts as null.
    /// </summary>
    private ISystemInformation info;

    public SystemReport(ObjectNode contextNode, SystemReportOptions options) : base(contextNode)
    {
        this.options = options;
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4188342, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }

    private void EmitLogicalDevice(ObjectNode node)
    {
        VirtualMachine.Invoke(4178092, null, this, new object[] { node });
    }
}
