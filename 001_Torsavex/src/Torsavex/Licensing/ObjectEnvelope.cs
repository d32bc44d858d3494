/*
 * An environment report that stores its options and forwards Dump to VirtualMachine.Invoke with
 * the instance. It does the same for each of its five private section writers, each of which takes
 * the node to write under.
 */
using System.Reflection;

namespace Torsavex.Licensing;

internal sealed class ObjectEnvelope : ReportBase
{
    private EnvironmentReportOptions options;

    /// <summary>
    /// The constructor does not set this field, so it starts as null.
    /// </summary>
    private IEnvironmentInformation info;

    /// <summary>
    /// Only options is stored here; the node goes to ReportBase.
    /// </summary>
    public ObjectEnvelope(ObjectNode contextNode, EnvironmentReportOptions options) : base(contextNode)
    {
        this.options = options;
    }

    public override void Dump()
    {
        VirtualMachine.Invoke(4172221, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }

    private void SystemInformationDump(ObjectNode node)
    {
        // Passes null instead of a resolved MethodBase, as OperatingSystemDump does.
        // ApplicationDump, DumpXmlDocument and CredentialsDump pass their own.
        VirtualMachine.Invoke(4171834, null, this, new object[] { node });
    }

    private void OperatingSystemDump(ObjectNode node)
    {
        VirtualMachine.Invoke(4172372, null, this, new object[] { node });
    }

    private void ApplicationDump(ObjectNode node)
    {
        VirtualMachine.Invoke(4173791, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { node });
    }

    private void DumpXmlDocument(ObjectNode node)
    {
        VirtualMachine.Invoke(4170036, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { node });
    }

    private void CredentialsDump(ObjectNode node)
    {
        VirtualMachine.Invoke(4170405, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { node });
    }
}
