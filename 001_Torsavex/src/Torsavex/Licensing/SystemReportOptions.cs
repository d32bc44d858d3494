namespace Torsavex.Licensing
{
    /// <summary>
    /// Which facts of the machine a system report collects.
    /// </summary>
    public class SystemReportOptions
    {
        public bool CollectSystemInformation { get; set; }

        public bool CollectOsInformation { get; set; }

        public bool CollectProcessorInformation { get; set; }

        public bool CollectMemoryInformation { get; set; }

        public bool CollectDiskInformation { get; set; }

        public bool CollectDisplayInformation { get; set; }

        public bool CollectNetworkInformation { get; set; }

        public SystemReportOptions()
        {
            CollectSystemInformation = true;
            CollectOsInformation = true;
            CollectProcessorInformation = true;
            CollectMemoryInformation = true;
            CollectDiskInformation = true;
            CollectDisplayInformation = true;
            CollectNetworkInformation = true;
        }
    }
}
