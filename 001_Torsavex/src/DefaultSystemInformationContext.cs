/// <summary>
/// Machine information context.
/// </summary>
internal sealed class MachineDetailsReporter : ReporterBase
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="c">Report to populate.</param>
    public MachineDetailsReporter(PropertyCollection c)
        : base(c)
    {
    }

    /// <summary>
    /// Populates the report.
    /// </summary>
    public override void WriteReport()
    {
        // Populate 'Machine' settings.
        var a = new[]
                    {
                        "Model", "Manufacturer", "Name", "Domain", "SystemType", "NumberOfProcessors",
                        "NumberOfLogicalProcessors", "TotalPhysicalMemory"
                    };

        // With AddIfNotEmpty, the Machine key is presumably left out when the query yields nothing.
        Report.AddIfNotEmpty("Machine", QueryInventory(a, "Win32_ComputerSystem"));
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
    /// <param name="c">Report to populate.</param>
    public NetworkDetailsReporter(PropertyCollection c)
        : base(c)
    {
    }

    /// <summary>
    /// Populates the report.
    /// </summary>
    public override void WriteReport()
    {
        // Populate 'Ethernet' settings.
        var a = new[]
                    {
                        "Caption", "Description", "MACAddress", "ServiceName", "SettingID",
                        "IPAddress", "IPSubnet", "DefaultIPGateway", "DNSHostName", "DHCPEnabled", "IPEnabled"
                    };

        // One entry is written per adapter configuration, and AddIfNotEmpty presumably drops blank
        // fields such as IPAddress on disabled adapters.
        Report.AddIfNotEmpty("Ethernet", QueryInventory(a, "Win32_NetworkAdapterConfiguration"));
    }
}
