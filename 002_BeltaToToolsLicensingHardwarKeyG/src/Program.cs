/*
 * Prints a machine key built from this computer's BIOS, CPU and total physical memory, or from CPU
 * and memory only when the first argument is exactly "--excludeBios". A system-information service
 * is registered first, then the hardware ID is built and its key is written to the console.
 */
using System;

namespace BeltaTo.Tools.Licensing.HardwarKeyGenerator
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            bool excludeBios = false;

            // Only the first argument is checked, and any other value keeps the BIOS included.
            if (args.Length != 0)
                excludeBios = args[0].Equals("--excludeBios");

            // This registration happens before the HardwareId is built and turned into a key.
            Torsavex.Licensing.LicenseServices.Current.AddService(typeof(Torsavex.Licensing.ISystemInformation), new BeltaTo.Tools.Licensing.Hardware.SystemInformation());


            Torsavex.Licensing.HardwareId hw;
            if (!excludeBios)
                hw = new Torsavex.Licensing.HardwareId(Torsavex.Licensing.HardwareComponents.Bios | Torsavex.Licensing.HardwareComponents.CPU | Torsavex.Licensing.HardwareComponents.TotalPhysicalMemory)
                {
                    Salt = new byte[2] { 0x00, 0x00 }
                };
            else
                hw = new Torsavex.Licensing.HardwareId(Torsavex.Licensing.HardwareComponents.CPU | Torsavex.Licensing.HardwareComponents.TotalPhysicalMemory)
                {
                    Salt = new byte[2] { 0x00, 0x00 }
                };

            var hwKey = hw.ToMachineKey(5);

            Console.WriteLine($"Your hardware key is : \n\n{hwKey}");
            // Waits for Enter so the key stays on screen.
            Console.ReadLine();
        }
    }
}
