namespace Torsavex.Licensing
{
    /// <summary>
    /// The commands, patterns and field names that <see cref="LinuxSystemInformation"/> reads this machine with.
    /// </summary>
    internal static class LinuxConstants
    {
        internal static class CommandLines
        {
            public const string GetHostName = "cat /proc/sys/kernel/hostname";
            public const string GetArchitecture = "uname -m";
            public const string GetCpuInfo = "cat /proc/cpuinfo";
            public const string GetMemInfo = "cat /proc/meminfo";
            public const string GetOsInfo = "cat /etc/os-release";
            public const string GetOsVersion = "uname -sr";
            public const string GetPhysicalMacAddresses = "for d in /sys/class/net/*; do [ -e $d/device ] && cat $d/address; done; true";
            public const string GetNonRemovableDiskSerialNumbers = "lsblk -d -n -o RM,SERIAL";
            public const string GetSystemInfo = "system";
            public const string GetMotherboardInfo = "baseboard";
            public const string GetBiosInfo = "bios";
            public const string GetCpuInfoFull = "processor";
            public const string GetSystemManufacturer = "cat /sys/class/dmi/id/sys_vendor";
            public const string GetSystemProductName = "cat /sys/class/dmi/id/product_name";
            public const string GetUUID = "cat /sys/class/dmi/id/product_uuid";
            public const string GetMemSize = "free -b";
        }

        internal static class CommandFormats
        {
            public const string ExtractProperties = "dmidecode -t {0}";
            public const string ExtractInformationAboutDevices = "lshw -xml -quiet -C {0}";
        }

        internal static class RegexPatterns
        {
            public const string PairDelimiter = @"^([^:]+?)\s*:\s*(.*)$";
            public const string MemInfoPair = @"^([^:]+):\s*(\d+)";
            public const string OsInfoPair = @"^([^=]+)=(.*)$";
            public const string PropertyPair = @"^\s*([^:]+):\s*(.+)$";
            public const string MacAddress = @"(?:(?<mac>[0-9a-fA-F]{2}(?::[0-9a-fA-F]{2}){5})\s*)+";
            public const string MacGroup = "mac";
            public const string SerialNumber = @"^\s*0\s+(?<serial>\S+)";
            public const string SerialNumberGroup = "serial";
        }

        internal static class CpuHardwareFields
        {
            public const string Model = "PRETTY_NAME";
            public const string Hardware = "NAME";
            public const string BogoMips = "ID";
            public const string Revision = "VERSION_ID";
            public const string MemTotal = "MemTotal";
            public const string AnonHugePages = "AnonHugePages";
            public const string CpuCores = "cpu cores";
            public const string Processor = "Core Count";
            public const string CpuSerial = "ID";
            public const string ModelName = "model name";
            public const string ProcessorType = "vendor_id";
            public const string Flags = "flags";
        }

        internal static class SystemHardwareFields
        {
            public const string Manufacturer = "Manufacturer";
            public const string ProductName = "Product Name";
        }

        internal static class MotherboardFields
        {
            public const string ProductSerialId = "Serial Number";
        }

        internal static class BiosFields
        {
            public const string SerialNumber = "Serial Number";
        }

        internal static class DisplayFields
        {
            public const string RootObject = "display";
        }

        internal static class XmlNames
        {
            public const string NodeElement = "node";
            public const string NodeIdAttribute = "id";
        }

        internal static class Messages
        {
            public const string ColonDelimiter = " ";
            public const string UnableToGetCpuInfoMessage = "Unable to read the system information";
        }
    }
}
