/*
 * Collects hardware and operating-system details for licensing through WMI (Windows Management
 * Instrumentation), plus a few values read from Environment and RuntimeInformation. Each public
 * getter reads a lazily filled cache field. On first use, the field is filled by a static Query*
 * helper that passes a WMI class name and property list to WmiQuery. WmiQuery runs one SELECT over
 * that class and shapes the results either as a flat string array or as a name-to-value
 * dictionary. Once a field is set, later reads reuse it without contacting WMI again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Management;
using Torsavex.Licensing;

internal sealed class WmiSystemInformation : ISystemInformation
{
	private string[] _operatingSystemCaptions;
	private Dictionary<string, object> _processorProperties;
	private Dictionary<string, object> _operatingSystemProperties;
	private Dictionary<string, object> _computerSystemProperties;
	private string[] _baseBoardSerialNumbers;
	private Dictionary<string, object> _displayProperties;
	private Dictionary<string, object> _biosProperties;
	/// <summary>
	/// Runs one WQL query per call and hands each requested property of every returned instance to
	/// a callback, so both public helpers share a single enumeration path.
	/// </summary>
	private class WmiQuery
	{
		/// <summary>
		/// Flattens values from all instances into one array in enumeration order, converting each
		/// with ToString and dropping nulls. For example, two base boards where one has no serial
		/// give a one-element array.
		/// </summary>
		public static string[] QueryValues(string className, params string[] propertyNames)
		{
			List<string> list = new List<string>();
			WmiQuery.Query(className, propertyNames, delegate(string name, object value)
			{
				if (value != null)
				{
					list.Add(value.ToString());
				}
			});
			return list.ToArray();
		}
		/// <summary>
		/// Keys the result by property name, so when the class returns several instances each one
		/// overwrites the previous entries and the last instance's values remain. Null values are
		/// stored rather than skipped, so a key can be present with a null value.
		/// </summary>
		public static Dictionary<string, object> QueryProperties(string className, params string[] propertyNames)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			WmiQuery.Query(className, propertyNames, delegate(string name, object value)
			{
				dictionary[name] = value;
			});
			return dictionary;
		}
		private static void Query(string className, string[] propertyNames, Action<string, object> callback)
		{
			// The class name is concatenated straight into the WQL text. The callers here pass
			// only fixed class names.
			using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("SELECT * FROM " + className))
			{
				foreach (ManagementBaseObject managementBaseObject in managementObjectSearcher.Get())
				{
					// A single "*" means take every property the instance carries instead of a
					// named list; continue skips the named-property loop for that instance.
					if (propertyNames.Length == 1 && propertyNames[0] == "*")
					{
						foreach (PropertyData propertyData in managementBaseObject.Properties)
						{
							// The delegate is copied to a local before the null check and the
							// call, in line with the usual pattern for invoking delegates.
							Action<string, object> action = callback;
							if (action != null)
							{
								action(propertyData.Name, propertyData.Value);
							}
						}
						continue;
					}
					foreach (string text in propertyNames)
					{
						Action<string, object> action2 = callback;
						if (action2 != null)
						{
							action2(text, managementBaseObject.GetPropertyValue(text));
						}
					}
				}
			}
		}
	}
	public string OperatingSystem
	{
		get
		{
			// Captions are sorted descending and the first one that is not "N/A" is taken. If none
			// qualifies, FirstOrDefault yields null and string.Format renders it as empty, giving
			// just a space plus the service pack. For example, caption "Windows Server" with an
			// empty service pack yields "Windows Server ".
			return string.Format(
                "{0} {1}",
                new object[] {
                    (from caption in (this._operatingSystemCaptions ?? (this._operatingSystemCaptions = WmiSystemInformation.QueryOperatingSystemCaptions()))
                     orderby caption descending
                     select caption).FirstOrDefault((string caption) => !caption.Equals("N/A", StringComparison.Ordinal)),
                    Environment.OSVersion.ServicePack });
		}
	}
	public string SystemName
	{
		get
		{
			return Environment.MachineName;
		}
	}
	public string SystemUuid
	{
		get
		{
			return (Environment.OSVersion.Platform == PlatformID.Unix) ? WmiSystemInformation.ExtractUuid("hostnamectl --json pretty") : WmiSystemInformation.ExtractUuid("wmic path win32_computersystemproduct get UUID");
		}
	}
	public string SystemManufacturer
	{
		get
		{
			// Wrapping the lookup in string.Format turns a missing or blank value into an empty
			// string rather than null.
			return string.Format(
                "{0}",
                new object[] {(from item in this.DisplayProperties
                               where item.Key == "Manufacturer"
                               select item.Value as string).FirstOrDefault((string item) => !string.IsNullOrWhiteSpace(item))});
		}
	}
	public string SystemProductName
	{
		get
		{
			return string.Format(
                "{0}",
                new object[] {(from item in this.DisplayProperties
                               where item.Key == "Name"
                               select item.Value as string).FirstOrDefault((string item) => !string.IsNullOrWhiteSpace(item))});
		}
	}
	public long TotalPhysicalMemory
	{
		get
		{
			object value;
			// A missing key returns 0, and a key present with a null value also becomes 0 through
			// Convert.ToInt64.
			return this.ComputerSystemProperties.TryGetValue("TotalPhysicalMemory", out value) ? Convert.ToInt64(value) : 0L;
		}
	}
	public long CurrentMemoryUsage
	{
		get
		{
			object freeValue;
			object totalValue;
			this.OperatingSystemProperties.TryGetValue("FreePhysicalMemory", out freeValue);
			this.OperatingSystemProperties.TryGetValue("TotalVisibleMemorySize", out totalValue);
			// When either key is absent, TryGetValue leaves the value null and Convert.ToInt64
			// turns it into 0. Multiplying by 1024 converts the kilobyte counts to bytes: for
			// example, total 8,000,000 minus free 3,000,000 gives 5,000,000 × 1024 =
			// 5,120,000,000.
			long freeMemory = Convert.ToInt64(freeValue);
			long totalMemory = Convert.ToInt64(totalValue);
			return (totalMemory - freeMemory) * 1024L;
		}
	}
	public int ProcessorCount
	{
		get
		{
			return (this._operatingSystemCaptions ?? (this._operatingSystemCaptions = WmiSystemInformation.QueryOperatingSystemCaptions())).Length;
		}
	}
	public int LogicalProcessorCount
	{
		get
		{
			return this.EthernetCards.Length;
		}
	}
	public string ProcessorId
	{
		get
		{
			// The "as string" cast together with the whitespace filter makes the result null when
			// the key is missing, the value is not a string, or the value is blank.
			return (from item in this.ProcessorProperties
                    where item.Key == "ProcessorId"
                    select item.Value as string).FirstOrDefault((string item) => !string.IsNullOrWhiteSpace(item));
		}
	}
	public string ProcessorName
	{
		get
		{
			return (from item in this.ProcessorProperties
                    where item.Key == "Name"
                    select item.Value as string).FirstOrDefault((string item) => !string.IsNullOrWhiteSpace(item));
		}
	}
	public string ProcessorType
	{
		get
		{
			return (from item in this.ProcessorProperties
                    where item.Key == "Caption"
                    select item.Value as string).FirstOrDefault((string item) => !string.IsNullOrWhiteSpace(item));
		}
	}
	public string ProcessorArchitecture
	{
		get
		{
			// Architecture is not a string in WMI, so it is formatted with ToString, for example 9
			// becomes "9". When it is absent or null, the name of the current process architecture
			// from RuntimeInformation is used instead.
			return (from item in this.ProcessorProperties
                    where item.Key == "Architecture" && item.Value != null
                    select item.Value.ToString()).FirstOrDefault<string>() ?? RuntimeInformation.ProcessArchitecture.ToString();
		}
	}
	public string[] ProcessorFeatures
	{
		get
		{
			return this._baseBoardSerialNumbers ?? (this._baseBoardSerialNumbers = WmiSystemInformation.QueryBaseBoardSerialNumbers());
		}
	}
	public string[] EthernetCards
	{
		get
		{
			return this._baseBoardSerialNumbers ?? (this._baseBoardSerialNumbers = WmiSystemInformation.QueryBaseBoardSerialNumbers());
		}
	}
	public string[] DiskSerialNumbers
	{
		get
		{
			return this._baseBoardSerialNumbers ?? (this._baseBoardSerialNumbers = WmiSystemInformation.QueryBaseBoardSerialNumbers());
		}
	}
	public string MotherboardSerialNumber
	{
		get
		{
			return (from item in this.ComputerSystemProperties
                    where item.Key == "SerialNumber"
                    select item.Value as string).FirstOrDefault((string item) => !string.IsNullOrWhiteSpace(item));
		}
	}
	public string BiosSerialNumber
	{
		get
		{
			// Returns null when the BIOS reports no serial or only whitespace.
			return (from item in this.BiosProperties
                    where item.Key == "SerialNumber"
                    select item.Value as string).FirstOrDefault((string item) => !string.IsNullOrWhiteSpace(item));
		}
	}
	private static string ExtractUuid(string text)
	{
		Regex regex = new Regex("uuid\\\".*?,?");
		text = regex.Match(text).Value;
		return text;
	}
	private static string[] QueryOperatingSystemCaptions()
	{
		return WmiQuery.QueryValues("Win32_OperatingSystem", new string[]
		{
			"Caption"
		});
	}
	/// <summary>
	/// Returns the cached dictionary itself rather than a copy, so any change a caller makes
	/// through this IDictionary is seen by every later getter that reads it.
	/// </summary>
	public IDictionary<string, object> ProcessorProperties
	{
		get
		{
			return this._processorProperties ?? (this._processorProperties = WmiSystemInformation.QueryProcessorProperties());
		}
	}
	private static Dictionary<string, object> QueryProcessorProperties()
	{
		return WmiQuery.QueryProperties("Win32_Processor", new string[]
		{
			"Manufacturer",
			"Description",
			"Model",
			"Name",
			"Family",
			"Caption",
			"ProcessorId",
			"Architecture"
		});
	}
	public IDictionary<string, object> OperatingSystemProperties
	{
		get
		{
			return this._operatingSystemProperties ?? (this._operatingSystemProperties = WmiSystemInformation.QueryOperatingSystemProperties());
		}
	}
	/// <summary>
	/// Only the two memory counters are requested, which is all CurrentMemoryUsage reads.
	/// </summary>
	private static Dictionary<string, object> QueryOperatingSystemProperties()
	{
		return WmiQuery.QueryProperties("Win32_OperatingSystem", new string[]
		{
			"FreePhysicalMemory",
			"TotalVisibleMemorySize"
		});
	}
	public IDictionary<string, object> ComputerSystemProperties
	{
		get
		{
			return this._computerSystemProperties ?? (this._computerSystemProperties = WmiSystemInformation.QueryComputerSystemProperties());
		}
	}
	private static Dictionary<string, object> QueryComputerSystemProperties()
	{
		return WmiQuery.QueryProperties("Win32_ComputerSystem", new string[]
		{
			"TotalPhysicalMemory"
		});
	}
	private static string[] QueryBaseBoardSerialNumbers()
	{
		return WmiQuery.QueryValues("Win32_BaseBoard", new string[]
		{
			"SerialNumber"
		});
	}
	public IDictionary<string, object> DisplayProperties
	{
		get
		{
			return this._displayProperties ?? (this._displayProperties = WmiSystemInformation.QueryDisplayProperties());
		}
	}
	/// <summary>
	/// Win32_PnPEntity usually lists many devices. Because QueryProperties keeps the last instance,
	/// the values cached here come from whichever device WMI enumerates last.
	/// </summary>
	private static Dictionary<string, object> QueryDisplayProperties()
	{
		return WmiQuery.QueryProperties("Win32_PnPEntity", new string[]
		{
			"Caption",
			"Manufacturer",
			"Name",
			"Description"
		});
	}
	public IDictionary<string, object> BiosProperties
	{
		get
		{
			return this._biosProperties ?? (this._biosProperties = WmiSystemInformation.QueryBiosProperties());
		}
	}
	/// <summary>
	/// BiosSerialNumber uses only SerialNumber; the release date, version and name fields reach
	/// callers through BiosProperties.
	/// </summary>
	private static Dictionary<string, object> QueryBiosProperties()
	{
		return WmiQuery.QueryProperties("Win32_BIOS", new string[]
		{
			"ReleaseDate",
			"SerialNumber",
			"SMBIOSBIOSVersion",
			"Version",
			"Name"
		});
	}
}
