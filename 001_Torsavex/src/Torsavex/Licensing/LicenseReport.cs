/*
 * Builds a licensing report under a context node. Dump and every private helper forward to
 * VirtualMachine.Invoke, and the instance helpers pass this together with their arguments packed
 * into an object array. The options from the constructor and the modelInfo and isUnblocked fields
 * are state kept on the instance that goes with each call. IsUnblocked exposes the flag to other
 * types as read-only.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing;

internal sealed class LicenseReport : ReportBase
{
    private LicenseReportOptions options;

    private LicenseModelInformation modelInfo;

    private bool isUnblocked;

    public LicenseReport(ObjectNode contextNode, LicenseReportOptions options) : base(contextNode)
    {
        this.options = options;
    }

    /// <summary>
    /// The setter is private, so only code inside LicenseReport can change the flag; other types
    /// can only read it.
    /// </summary>
    public bool IsUnblocked { get => isUnblocked; private set => isUnblocked = value; }

    public override void Dump()
    {
        VirtualMachine.Invoke(4171345, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }

    private void DumpContext(List<ObjectNode> nodes)
    {
        // The list goes in as a single element of the argument array and is not spread into it.
        VirtualMachine.Invoke(4175924, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { nodes });
    }

    private void DumpLicenseObject(ObjectNode node, LicenseObject licobject)
    {
        VirtualMachine.Invoke(4164335, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { node, licobject });
    }

    /// <summary>
    /// ps defaults to null, and that null is still placed as the fourth element, so the call always
    /// receives four arguments.
    /// </summary>
    private void DumpConstraint(ObjectNode node, string type, IDictionary<ConstraintProperty, LicenseProperty> constraint, string ps = null)
    {
        VirtualMachine.Invoke(4165290, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { node, type, constraint, ps });
    }

    private void DumpLproperty(ObjectNode node, LicenseProperty prop)
    {
        VirtualMachine.Invoke(4161649, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { node, prop });
    }

    /// <summary>
    /// Static, so null is passed as the instance. A null result comes back as null, and a result
    /// that is not a string raises InvalidCastException.
    /// </summary>
    private static string GetValidationResultString(ValidationResult res)
    {
        return (string)VirtualMachine.Invoke(4162234, null, null, new object[] { res });
    }

    private void DumpListeners(IEnumerable<IObjectListener> enumerable)
    {
        VirtualMachine.Invoke(4162887, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { enumerable });
    }

    private void DumpListenerDetails(IEnumerable<IObjectListener> listeners)
    {
        VirtualMachine.Invoke(4163542, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { listeners });
    }
}
