/*
 * Builds the "System" section of a report. It fills one node with machine identity values from the
 * system-information service, then runs the memory, operating-system, processor, disk, display and
 * network collectors selected by the options, and each of them writes into that same node. When a
 * collector throws, its exception goes to ReportError and the remaining collectors still run.
 * Those errors are handed to AppendErrors before the node is stored on the target, and with null
 * options no "System" entry is added.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing;

internal sealed class SystemCollector : ReportCollector
{
    private SystemReportOptions options;
    private ISystemInformation systemInformation;

    public SystemCollector(ReportNode target, SystemReportOptions options)
        : base(target)
    {
        this.options = options;
    }

    public override void Collect()
    {
        if (options == null)
        {
            return;
        }

        ReportNode node = new ReportNode();
        // This is stored in the field before AddSystemIdentity runs, because that method reads it;
        // a missing service leaves it null.
        systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
        AddSystemIdentity(node);

        List<ReportCollector> list = new List<ReportCollector>();
        if (options.CollectMemoryInformation)
        {
            list.Add(new MemoryCollector(node));
        }

        if (options.CollectOsInformation)
        {
            list.Add(new OperatingSystemCollector(node));
        }

        if (options.CollectProcessorInformation)
        {
            list.Add(new ProcessorCollector(node));
        }

        if (options.CollectDiskInformation)
        {
            list.Add(new DiskCollector(node));
        }

        if (options.CollectDisplayInformation)
        {
            list.Add(new DisplayCollector(node));
        }

        if (options.CollectNetworkInformation)
        {
            list.Add(new NetworkCollector(node));
        }

        // Each collector gets its own try block, so one failure does not stop the collectors after
        // it.
        foreach (ReportCollector item in list)
        {
            try
            {
                item.Collect();
            }
            catch (Exception e)
            {
                ReportError(e);
            }
        }

        AppendErrors(node);
        Target.SetValue("System", node);
    }

    private void AddSystemIdentity(ReportNode node)
    {
        // Identity values need both the option and the service, and if either is missing the node
        // is left without them.
        if (!options.CollectSystemInformation)
        {
            return;
        }

        if (systemInformation == null)
        {
            return;
        }

        try
        {
            node.SetText("SystemName", systemInformation.SystemName);
            node.SetText("SystemUuid", systemInformation.SystemUuid);
            node.SetText("SystemManufacturer", systemInformation.SystemManufacturer);
            node.SetText("SystemProductName", systemInformation.SystemProductName);
            node.SetText("MotherboardSerialNumber", systemInformation.MotherboardSerialNumber);
            node.SetText("BiosSerialNumber", systemInformation.BiosSerialNumber);
        }
        catch (Exception e)
        {
            ReportError(e);
        }
    }
}
