/*
 * A report over one node whose Dump forwards to VirtualMachine.Invoke with the instance and a null
 * MethodBase.
 */
namespace Torsavex.Licensing;

internal sealed class XmlReport : ReportBase
{
    public XmlReport(ObjectNode reportNode) : base(reportNode)
    {
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4168622, null, this, null);
    }
}
