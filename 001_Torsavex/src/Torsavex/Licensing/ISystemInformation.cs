using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The hardware facts of this machine that hardware keys and reports are built from.
    /// </summary>
    internal interface ISystemInformation
    {
        string OperatingSystem { get; }

        string SystemName { get; }

        string SystemManufacturer { get; }

        string SystemProductName { get; }

        long TotalPhysicalMemory { get; }

        long CurrentMemoryUsage { get; }

        int ProcessorCount { get; }

        int LogicalProcessorCount { get; }

        string ProcessorId { get; }

        string ProcessorName { get; }

        string ProcessorType { get; }

        string ProcessorArchitecture { get; }

        string[] ProcessorFeatures { get; }

        string[] EthernetCards { get; }

        string[] DiskSerialNumbers { get; }

        string MotherboardSerialNumber { get; }

        string BiosSerialNumber { get; }

        IDictionary<string, object> DisplayProperties { get; }
    }
}
