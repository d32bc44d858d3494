using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The machine facts a hardware key is computed from (KeyCodec.BuildHardwareKey).
    /// </summary>
    [Flags]
    internal enum HardwareComponents
    {
        Cpu = 1,
        CPU = Cpu,
        Ethernet = 2,
        Disk = 4,
        Motherboard = 8,
        Bios = 16,
        SystemName = 32,
        TotalPhysicalMemory = 128
    }
}
