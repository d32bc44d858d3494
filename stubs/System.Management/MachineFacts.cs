// Stand-in for WMI (System.Management): the WMI classes the project queries, answered from this
// machine's own files (/proc, /etc/os-release, /sys). A property the machine does not expose is null.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics.X86;

namespace System.Management
{
	internal static class MachineFacts
	{
		public static IEnumerable<IDictionary<string, object>> Instances(string wmiClass)
		{
			switch (wmiClass.ToLowerInvariant())
			{
				case "win32_operatingsystem":
					yield return new Dictionary<string, object>
					{
						["Name"] = OsRelease("PRETTY_NAME") ?? RuntimeInformation.OSDescription,
						["Caption"] = OsRelease("NAME"),
						["Version"] = OsRelease("VERSION_ID")
					};
					break;
				case "win32_computersystem":
					yield return new Dictionary<string, object>
					{
						["Name"] = Environment.MachineName,
						["Manufacturer"] = Dmi("sys_vendor"),
						["Model"] = Dmi("product_name")
					};
					break;
				case "win32_processor":
					yield return new Dictionary<string, object>
					{
						["ProcessorId"] = ProcessorId(),
						["Name"] = CpuInfo("model name"),
						["ProcessorType"] = (ushort)3,
						["Architecture"] = Architecture()
					};
					break;
				case "win32_bios":
					yield return new Dictionary<string, object> { ["SerialNumber"] = Serial("product_serial") };
					break;
				case "win32_baseboard":
					yield return new Dictionary<string, object> { ["SerialNumber"] = Serial("board_serial") };
					break;
				case "win32_networkadapter":
					foreach (var adapter in NetworkAdapters())
						yield return adapter;
					break;
			}
		}

		private static string Read(string path)
		{
			try
			{
				return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				return null;
			}
		}

		private static string OsRelease(string key)
		{
			var text = Read("/etc/os-release");
			var line = text?.Split('\n').FirstOrDefault(l => l.StartsWith(key + "="));
			return line?.Substring(key.Length + 1).Trim('"');
		}

		private static string Dmi(string name)
		{
			var value = Read("/sys/class/dmi/id/" + name);
			return string.IsNullOrEmpty(value) ? null : value;
		}

		// Where the machine has no DMI table, a serial number reads as the machine id.
		private static string Serial(string name)
		{
			return Directory.Exists("/sys/class/dmi/id") ? Dmi(name) : Read("/etc/machine-id");
		}

		private static string CpuInfo(string key)
		{
			var text = Read("/proc/cpuinfo");
			var line = text?.Split('\n').FirstOrDefault(l => l.StartsWith(key + "\t") || l.StartsWith(key + " ") || l.StartsWith(key + ":"));
			return line?.Substring(line.IndexOf(':') + 1).Trim();
		}

		// As WMI: the EDX and EAX registers of CPUID leaf 1; on Arm the main ID register fields.
		private static string ProcessorId()
		{
			if (X86Base.IsSupported)
			{
				var (eax, _, _, edx) = X86Base.CpuId(1, 0);
				return edx.ToString("X8") + eax.ToString("X8");
			}
			var implementer = CpuInfo("CPU implementer");
			if (implementer == null)
				return null;
			long Field(string key) => Convert.ToInt64(CpuInfo(key) ?? "0", (CpuInfo(key) ?? "").StartsWith("0x") ? 16 : 10);
			var midr = Field("CPU implementer") << 24 | Field("CPU variant") << 20 | Field("CPU architecture") << 16
				| Field("CPU part") << 4 | Field("CPU revision");
			return midr.ToString("X16");
		}

		private static ushort Architecture()
		{
			switch (RuntimeInformation.OSArchitecture)
			{
				case Runtime.InteropServices.Architecture.X86: return 0;
				case Runtime.InteropServices.Architecture.Arm: return 5;
				case Runtime.InteropServices.Architecture.X64: return 9;
				case Runtime.InteropServices.Architecture.Arm64: return 12;
				default: return ushort.MaxValue;
			}
		}

		private static IEnumerable<IDictionary<string, object>> NetworkAdapters()
		{
			if (!Directory.Exists("/sys/class/net"))
				yield break;
			foreach (var dir in Directory.GetDirectories("/sys/class/net").OrderBy(d => d, StringComparer.Ordinal))
			{
				var mac = Read(Path.Combine(dir, "address"));
				var device = new DirectoryInfo(Path.Combine(dir, "device"));
				var target = device.Exists ? device.ResolveLinkTarget(true)?.FullName : null;
				yield return new Dictionary<string, object>
				{
					["Name"] = Path.GetFileName(dir),
					["MACAddress"] = string.IsNullOrEmpty(mac) || mac == "00:00:00:00:00:00" ? null : mac.ToUpperInvariant(),
					["PNPDeviceId"] = target == null ? "ROOT\\NET\\" + Path.GetFileName(dir)
						: (target.Contains("/pci") ? "PCI\\" : "ROOT\\") + Path.GetFileName(target)
				};
			}
		}
	}
}
