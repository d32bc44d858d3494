/*
 * Copies processor details from the registered system-information service into a new node and
 * stores it on the target under "Processor" as a one-element array. If no such service is
 * registered, the target is left untouched.
 */
namespace Torsavex.Licensing;

internal sealed class ProcessorCollector : ReportCollector
{
    public ProcessorCollector(ReportNode target)
        : base(target)
    {
    }

    public override void Collect()
    {
        ISystemInformation systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
        if (systemInformation == null)
        {
            return;
        }

        ReportNode node = new ReportNode();
        node.SetText("ProcessorId", systemInformation.ProcessorId);
        node.SetText("ProcessorName", systemInformation.ProcessorName);
        node.SetText("ProcessorType", systemInformation.ProcessorType);
        node.SetValue("ProcessorFeatures", systemInformation.ProcessorFeatures);
        node.SetValue("ProcessorCount", systemInformation.ProcessorCount);
        node.SetValue("LogicalProcessorCount", systemInformation.LogicalProcessorCount);
        // The array wrapper gives the Processor entry a list shape even though it has one entry.
        Target.SetValue("Processor", new ReportNode[1] { node });
    }
}
