/*
 * Holds six hardware identifiers of a machine as plain strings: CPU, BIOS serial, MAC address,
 * disk serial, baseboard serial and processor number. Each property reads and writes its own
 * backing field with no checks or conversion. Values stay null until assigned, and any string,
 * including an empty one, is accepted.
 */
namespace CamelLoaderBaseNameSpace
{
    /// <summary>
    /// Internal and sealed, so it is used only within this assembly and cannot be subclassed.
    /// </summary>
    sealed internal class HardwareInfo
    {
        private string _cpuId;
        private string _biosSerialNumber;
        private string _macAddress;
        private string _diskSerialNumber;
        private string _baseboardSerialNumber;
        private string _processorNumber;

        public string CPU_ID
        {
            get
            {
                return _cpuId;
            }
            set
            {
                _cpuId = value;
            }
        }

        public string BIOS_SERIAL_NUMBER
        {
            get
            {
                return _biosSerialNumber;
            }
            set
            {
                _biosSerialNumber = value;
            }
        }

        public string MAC_ADDRESS
        {
            get
            {
                return _macAddress;
            }
            set
            {
                _macAddress = value;
            }
        }

        public string DISK_SERIAL_NUMBER
        {
            get
            {
                return _diskSerialNumber;
            }
            set
            {
                _diskSerialNumber = value;
            }
        }

        public string BASEBOARD_SERIAL_NUMBER
        {
            get
            {
                return _baseboardSerialNumber;
            }
            set
            {
                _baseboardSerialNumber = value;
            }
        }

        public string PROCESSOR_NUM
        {
            get
            {
                return _processorNumber;
            }
            set
            {
                _processorNumber = value;
            }
        }

        /// <summary>
        /// Sets nothing; callers fill the properties one by one after construction.
        /// </summary>
        public HardwareInfo() { }
    }
}
