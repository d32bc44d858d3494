/// <summary>
/// Machine information context.
/// </summary>
internal sealed class MachineDetailsReporter : ReporterBase
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="properties">Report to populate.</param>
    public MachineDetailsReporter(PropertyCollection properties)
        : base(properties)
    {
    }

    /// <summary>
    /// Populates the report.
    /// </summary>
    public override void WriteReport()
    {
        // Populate 'Machine' settings.
        var fields = new[]
                    {
                        "Model", "Manufacturer", "Name", "Domain", "SystemType", "NumberOfProcessors",
                        "NumberOfLogicalProcessors", "TotalPhysicalMemory"
                    };

        // With AddIfNotEmpty, the Machine key is presumably left out when the query yields nothing.
        Report.AddIfNotEmpty("Machine", QueryInventory(fields, "Win32_ComputerSystem"));
    }
}

/// <summary>
/// Network information context.
/// </summary>
internal sealed class NetworkDetailsReporter : ReporterBase
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="properties">Report to populate.</param>
    public NetworkDetailsReporter(PropertyCollection properties)
        : base(properties)
    {
    }

    /// <summary>
    /// Populates the report.
    /// </summary>
    public override void WriteReport()
    {
        // Populate 'Ethernet' settings.
        var fields = new[]
                    {
                        "Caption", "Description", "MACAddress", "ServiceName", "SettingID",
                        "IPAddress", "IPSubnet", "DefaultIPGateway", "DNSHostName", "DHCPEnabled", "IPEnabled"
                    };

        // One entry is written per adapter configuration, and AddIfNotEmpty presumably drops blank
        // fields such as IPAddress on disabled adapters.
        Report.AddIfNotEmpty("Ethernet", QueryInventory(fields, "Win32_NetworkAdapterConfiguration"));
    }
}
