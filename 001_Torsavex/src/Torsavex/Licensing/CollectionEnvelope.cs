/*
 * Wraps a report node and hands Dump to VirtualMachine.Invoke with no MethodBase and no arguments.
 */
namespace Torsavex.Licensing;

internal sealed class CollectionEnvelope : ReportBase
{
    public CollectionEnvelope(ObjectNode reportNode) : base(reportNode)
    {
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4166836, null, this, null);
    }
}
