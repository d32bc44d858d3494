/*
 * Gathers machine details for a HardwareInfo subtype by downloading text and JSON reports over
 * HTTP and exposing selected entries as typed properties. The private Values property fills one
 * string dictionary on first use through CreateValues, which merges several key-value sources in a
 * fixed order; most public getters are lookups into it with a default when the key is missing. The
 * physical hardware list, the memory module list and the WmiData tree are each cached separately
 * from the local JSON endpoint or a text report, and the two IP properties download afresh on
 * every get. Each test of the form (cond ? 0 : 1) == 0 is true exactly when cond is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

internal sealed class MonitorHardwareInfo : HardwareInfo
{
	private Dictionary<string, string> values;

	private string[] physicalHardware;

	private string[] memoryModules;

	private Dictionary<string, object> wmiData;

	public string BiosVersion
	{
		get
		{
			string result;
			// Returns the empty string rather than null when the key is absent, as the other
			// string getters do.
			return (this.Values.TryGetValue("BIOS.Version", out result) ? 0 : 1) == 0 ? result : string.Empty;
		}
	}

	public string ExternalIpAddress
	{
		get
		{
			try
			{
				// Nothing is cached, so each read makes a network call with a 10000 timeout
				// argument; any exception gives the empty string.
				return HttpHelper.DownloadString("http://whatismyip.akamai.com/", 10000).Trim();
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}
	}

	public string MainboardModel
	{
		get
		{
			string result;
			return (this.Values.TryGetValue("Mainboard.Model", out result) ? 0 : 1) == 0 ? result : string.Empty;
		}
	}

	public string MainboardManufacturer
	{
		get
		{
			string result;
			return (this.Values.TryGetValue("Mainboard.Manufacturer", out result) ? 0 : 1) == 0 ? result : string.Empty;
		}
	}

	public string MainboardSerialNumber
	{
		get
		{
			string result;
			if ((this.Values.TryGetValue("Mainboard.SerialNo", out result) ? 0 : 1) == 0)
			{
				return result;
			}
			// Falls back to the OEM serial key only when the primary key is absent, not when its
			// value is blank.
			return ((this.Values.TryGetValue("OEM.Mainboard.SerialNo", out result) ? 0 : 1) != 0) ? string.Empty : result;
		}
	}

	public long FreeMemory
	{
		get
		{
			string s;
			if ((this.Values.TryGetValue("Memory.Free", out s) ? 0 : 1) == 0)
			{
				long result;
				if ((long.TryParse(s, out result) ? 0 : 1) == 0)
				{
					return result;
				}
			}
			return 0L;
		}
	}

	public long PageFileSize
	{
		get
		{
			string s;
			if ((this.Values.TryGetValue("Page.Size", out s) ? 0 : 1) == 0)
			{
				long pages;
				if ((long.TryParse(s, out pages) ? 0 : 1) == 0)
				{
					// The stored value is a page count scaled by 4096, e.g. "262144" gives
					// 1073741824.
					return pages * 4096L;
				}
			}
			return 0L;
		}
	}

	public int PhysicalProcessorCount
	{
		get
		{
			string s;
			if ((this.Values.TryGetValue("Cpu.PhysicalCpus", out s) ? 0 : 1) == 0)
			{
				int result;
				if ((int.TryParse(s, out result) ? 0 : 1) == 0)
				{
					return result;
				}
			}
			// A missing or unparsable value, such as "two", yields 1 so callers can multiply by
			// it.
			return 1;
		}
	}

	public int CoresPerProcessor
	{
		get
		{
			string s;
			if ((this.Values.TryGetValue("Cpu.CoresPerPhysical", out s) ? 0 : 1) == 0)
			{
				int result;
				if ((int.TryParse(s, out result) ? 0 : 1) == 0)
				{
					return result;
				}
			}
			return 1;
		}
	}

	public string ProcessorId
	{
		get
		{
			string result;
			if ((this.Values.TryGetValue("Cpu.Id", out result) ? 0 : 1) == 0)
			{
				return result;
			}
			// When no processor id exists, the OEM product id key is returned in its place.
			return ((this.Values.TryGetValue("OEM.Mainboard.WindowsProductId", out result) ? 0 : 1) != 0) ? string.Empty : result;
		}
	}

	public string VideoControllerDescription
	{
		get
		{
			string result;
			return (this.Values.TryGetValue("Videocontroller.WMI.Description", out result) ? 0 : 1) == 0 ? result : string.Empty;
		}
	}

	public string MainboardWmiSerialNumber
	{
		get
		{
			string result;
			if ((this.Values.TryGetValue("Mainboard.WMI.SerialNumber", out result) ? 0 : 1) == 0)
			{
				return result;
			}
			return ((this.Values.TryGetValue("OEM.Mainboard.SerialNo", out result) ? 0 : 1) != 0) ? string.Empty : result;
		}
	}

	public string PublicIpAddress
	{
		get
		{
			try
			{
				return HttpHelper.DownloadString("http://ifconfig.me/ip", 10000).Trim();
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}
	}

	public string[] ProcessorFlags
	{
		get
		{
			string text;
			// Splitting on single spaces keeps empty entries where spaces repeat; a missing key
			// gives an empty array.
			return ((this.Values.TryGetValue("Cpu.Flags", out text) ? 0 : 1) != 0) ? new string[0] : text.Split(new char[]
			{
				' '
			});
		}
	}

	public string[] MemoryModules
	{
		get
		{
			if ((this.memoryModules == null ? 0 : 1) == 0)
			{
				// If two threads race, both may read, but only the first non-null array is stored
				// and every caller gets that instance. A failed read still stores an empty array,
				// so it is never retried.
				Interlocked.CompareExchange<string[]>(ref this.memoryModules, MonitorHardwareInfo.ReadMemoryModules(), null);
			}
			return this.memoryModules;
		}
	}

	public string[] PhysicalHardware
	{
		get
		{
			if ((this.physicalHardware == null ? 0 : 1) == 0)
			{
				Interlocked.CompareExchange<string[]>(ref this.physicalHardware, MonitorHardwareInfo.ReadPhysicalHardware(), null);
			}
			return this.physicalHardware;
		}
	}

	public string OperatingSystemProductId
	{
		get
		{
			string result;
			return (this.Values.TryGetValue("Operating.System.ProductId", out result) ? 0 : 1) == 0 ? result : string.Empty;
		}
	}

	public string HarddiskFirmwareRevision
	{
		get
		{
			string result;
			return (this.Values.TryGetValue("Harddisk.0.FirmwareRevision", out result) ? 0 : 1) == 0 ? result : string.Empty;
		}
	}

	public IDictionary<string, object> WmiData
	{
		get
		{
			if ((this.wmiData == null ? 0 : 1) == 0)
			{
				Interlocked.CompareExchange<Dictionary<string, object>>(ref this.wmiData, MonitorHardwareInfo.ReadWmiData(), null);
			}
			return this.wmiData;
		}
	}

	private Dictionary<string, string> Values
	{
		get
		{
			if ((this.values == null ? 0 : 1) == 0)
			{
				// Because CreateValues never returns null, the dictionary is built once per
				// instance, even if every source failed.
				Interlocked.CompareExchange<Dictionary<string, string>>(ref this.values, MonitorHardwareInfo.CreateValues(), null);
			}
			return this.values;
		}
	}

	private static Dictionary<string, string> CreateValues()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Later sources overwrite earlier ones for the same key, so the local JSON read at the end
		// wins any conflict. Each reader catches its own errors, so one failing source does not
		// stop the rest.
		MonitorHardwareInfo.ReadShare(dictionary, "http://monitor.librehardwaremonitor.org/share", "^(.*): (.*)$");
		MonitorHardwareInfo.ReadShare(dictionary, "http://monitor.openhardwaremonitor.org/share", "^(.*): (.*)$");
		MonitorHardwareInfo.ReadShare(dictionary, "http://monitor.openhardwaremonitor.org/BIOS.txt", "^\\s*(.+?)\\s*:\\s*(.+?)\\s*$");
		MonitorHardwareInfo.ReadLibreWmi(dictionary, "http://localhost");
		return dictionary;
	}

	/// <summary>
	/// Matches each line against the pattern and stores group 1 as key and group 2 as value after
	/// CleanValue; lines whose key or value is empty are skipped. With the greedy pattern, "a: b:
	/// c" yields key "a: b" and value "c".
	/// </summary>
	private static void ReadShare(Dictionary<string, string> values, string url, string pattern)
	{
		try
		{
			// Splitting on '\n' leaves any '\r' at line end; CleanValue's Trim removes it.
			string[] lines = HttpHelper.DownloadString(url, 10000).Split(new char[]
			{
				'\n'
			});
			for (int index = 0; index < lines.Length; index++)
			{
				Match match = Regex.Match(lines[index], pattern);
				if ((match.Success ? 0 : 1) == 0)
				{
					string key = MonitorHardwareInfo.CleanValue(match.Groups[1].Value);
					string value = MonitorHardwareInfo.CleanValue(match.Groups[2].Value);
					if ((!string.IsNullOrEmpty(key) ? 0 : 1) == 0 && (!string.IsNullOrEmpty(value) ? 0 : 1) == 0)
					{
						values[key] = value;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine("MonitorDictionary.Create", ex.Message);
		}
	}

	/// <summary>
	/// Copies every member of the first object under the root's Children array, except the one
	/// named Text, into the dictionary as strings.
	/// </summary>
	private static void ReadLibreWmi(Dictionary<string, string> values, string host)
	{
		try
		{
			JsonObject root = JsonParser.Parse(HttpHelper.DownloadString(string.Format("{0:s}:8085/data.json", host), 10000)) as JsonObject;
			if ((root != null ? 0 : 1) == 0)
			{
				JsonArray children = root["Children"] as JsonArray;
				if ((children != null ? 0 : 1) == 0)
				{
					JsonObject first = children.Items.OfType<JsonObject>().FirstOrDefault<JsonObject>();
					if ((first != null ? 0 : 1) == 0)
					{
						foreach (JsonMember member in first.Members)
						{
							if ((member.Name != "Text" ? 0 : 1) == 0)
							{
								values[member.Name] = Convert.ToString(member.Value);
							}
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine("LibreWmi.Create", ex.Message);
		}
	}

	private static string CleanValue(string value)
	{
		// Trims whitespace, then any run of leading quote, '<' or '(' and trailing quote, '>' or
		// ')'. For example, " \"(Foo)\" " becomes "Foo". Null or empty input returns the empty
		// string.
		return ((string.IsNullOrEmpty(value) ? 0 : 1) != 0) ? value.Trim().TrimStart(new char[]
		{
			'"',
			'<',
			'('
		}).TrimEnd(new char[]
		{
			'"',
			'>',
			')'
		}) : string.Empty;
	}

	/// <summary>
	/// Returns the Text of each second-level node that sits under a top-level node with non-empty
	/// Text; top-level names themselves are not added.
	/// </summary>
	private static string[] ReadPhysicalHardware()
	{
		List<string> list = new List<string>();
		try
		{
			JsonObject root = JsonParser.Parse(HttpHelper.DownloadString("http://localhost:8085/data.json", 10000)) as JsonObject;
			if ((root != null ? 0 : 1) == 0)
			{
				JsonArray children = root["Children"] as JsonArray;
				if ((children != null ? 0 : 1) == 0)
				{
					foreach (JsonObject node in children.Items.OfType<JsonObject>())
					{
						string text = node["Text"] as string;
						JsonArray nodeChildren = node["Children"] as JsonArray;
						if ((!string.IsNullOrEmpty(text) ? 0 : 1) == 0)
						{
							if ((nodeChildren != null ? 0 : 1) == 0)
							{
								foreach (JsonObject child in nodeChildren.Items.OfType<JsonObject>())
								{
									string childText = child["Text"] as string;
									if ((!string.IsNullOrEmpty(childText) ? 0 : 1) == 0)
									{
										list.Add(childText);
									}
								}
							}
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine("OHMPhysicalHardware.Initialize", ex.Message);
		}
		return list.ToArray();
	}

	private static string[] ReadMemoryModules()
	{
		List<string> list = new List<string>();
		try
		{
			// Multiline makes ^ and $ match at each line, so every "Memory: N MB" line adds its N,
			// in megabytes, as a string.
			Match match = Regex.Match(HttpHelper.DownloadString("http://monitor.openhardwaremonitor.org/share", 10000), "^Memory: (\\d+) MB$", RegexOptions.Multiline);
			for (; (match.Success ? 0 : 1) == 0; match = match.NextMatch())
			{
				Group group = match.Groups[1];
				if ((group != null ? 0 : 1) == 0)
				{
					foreach (object item in group.Captures)
					{
						Capture capture = (Capture)item;
						list.Add(capture.Value);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine("OHMMemory.Initialize", ex.Message);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Maps each top-level node's Text to a dictionary of all its members as strings, Text and
	/// Children included; a repeated Text replaces the earlier entry.
	/// </summary>
	private static Dictionary<string, object> ReadWmiData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		try
		{
			JsonObject root = JsonParser.Parse(HttpHelper.DownloadString("http://localhost:8085/data.json", 10000)) as JsonObject;
			if ((root != null ? 0 : 1) == 0)
			{
				JsonArray children = root["Children"] as JsonArray;
				if ((children != null ? 0 : 1) == 0)
				{
					foreach (JsonObject node in children.Items.OfType<JsonObject>())
					{
						string text = node["Text"] as string;
						if ((!string.IsNullOrEmpty(text) ? 0 : 1) == 0)
						{
							Dictionary<string, string> properties = new Dictionary<string, string>();
							foreach (JsonMember member in node.Members)
							{
								properties[member.Name] = Convert.ToString(member.Value);
							}
							dictionary[text] = properties;
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine("OHMWMI.Initialize", ex.Message);
		}
		return dictionary;
	}
}
