/*
 * Shared base for the reports. It keeps the node a report belongs to and a list of child nodes,
 * and leaves Dump to each subclass. It also offers protected helpers for dictionary nodes,
 * exceptions and property lists, each of which forwards to VirtualMachine.Invoke with the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing;

internal abstract class ReportBase : IReport
{
    private ObjectNode reportNode;

    /// <summary>
    /// Readonly and created in the constructor, so ReportChildren never returns null and always
    /// returns the same list, whose contents callers may change.
    /// </summary>
    private readonly List<ObjectNode> reportChildren;

    public abstract void Dump();

    public List<ObjectNode> ReportChildren { get => reportChildren; }

    /// <summary>
    /// Read through VirtualMachine.Invoke, not straight from the reportNode field.
    /// </summary>
    public ObjectNode ReportNode { get => (ObjectNode)VirtualMachine.Invoke(4189019, null, this, null); }

    public ReportBase(ObjectNode reportNode)
    {
        this.reportNode = reportNode;
        reportChildren = new List<ObjectNode>();
    }

    protected void ProcessDictionaryNode(ObjectNode node)
    {
        VirtualMachine.Invoke(4188195, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { node });
    }

    protected void ProcessException(Exception error)
    {
        VirtualMachine.Invoke(4149704, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { error });
    }

    protected virtual List<ObjectNode> ProcessList(string[] propertyNames, string prefix)
    {
        return (List<ObjectNode>)VirtualMachine.Invoke(4152996, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { propertyNames, prefix });
    }
}
