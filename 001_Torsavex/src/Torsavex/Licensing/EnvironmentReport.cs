/*
 * Keeps the options given at construction beside the base node, and routes Dump to
 * VirtualMachine.Invoke with the instance, a null MethodBase and no arguments.
 */
namespace Torsavex.Licensing;

internal sealed class EnvironmentReport : ReportBase
{
    private EnvironmentReportOptions options;

    public EnvironmentReport(ObjectNode contextNode, EnvironmentReportOptions options) : base(contextNode)
    {
        this.options = options;
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4181176, null, this, null);
    }
}
