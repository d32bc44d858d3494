/*
 * Builds a hardware report by having several section reporters write into one shared property
 * collection, which is then nested under a single key of the caller's report.
 * SystemReportGenerator reads its options, fills the shared collection with basic system fields,
 * and then runs each enabled section in a fixed order. Memory figures come from the
 * system-information service and from summing counters over every running process. Network, OS and
 * processor sections each pass a field list and a source string to QueryInventory. The OS section
 * also renames, merges and removes entries in its first result row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Torsavex.Licensing;

internal sealed class MemoryInformationSection : ReporterBase
{
	public MemoryInformationSection(PropertyCollection properties) : base(properties)
	{
	}

	public override void WriteReport()
	{
		ISystemInformation systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
		// Without the service, the method returns before adding anything, so the per-process
		// totals are skipped as well.
		if (systemInformation == null)
		{
			return;
		}
		Report.AddProperty(StringTable3.GetString(13811), systemInformation.TotalPhysicalMemory);
		long workingSet = 0L;
		long privateMemory = 0L;
		long pagedMemory = 0L;
		long pagedSystemMemory = 0L;
		Process[] processes = Process.GetProcesses();
		int i = 0;
		while (i < processes.Length)
		{
			Process process = processes[i];
			// If one counter throws, the empty catch skips only the counters after it for that
			// process, and the loop moves on. Counters already added for that process stay in the
			// sums.
			try
			{
				workingSet += process.WorkingSet64;
				pagedSystemMemory += process.PagedSystemMemorySize64;
				pagedMemory += process.PagedMemorySize64;
				privateMemory += process.PrivateMemorySize64;
			}
			catch
			{
			}
			i++;
		}
		// Each value is a sum over processes. For example, two processes with working sets of 100
		// MB and 50 MB give 150 MB.
		Report.AddProperty(StringTable3.GetString(13791), workingSet);
		Report.AddProperty(StringTable3.GetString(13615), privateMemory);
		Report.AddProperty(StringTable3.GetString(13622), pagedSystemMemory);
		Report.AddProperty(StringTable3.GetString(13597), pagedMemory);
	}
}

internal sealed class NetworkInformationSection : ReporterBase
{
	public NetworkInformationSection(PropertyCollection properties) : base(properties)
	{
	}

	public override void WriteReport()
	{
		string[] fields = new string[]
		{
			StringTable3.GetString(13670),
			StringTable3.GetString(13667),
			StringTable3.GetString(13687),
			StringTable3.GetString(13643),
			StringTable3.GetString(13663),
			StringTable3.GetString(13648),
			StringTable3.GetString(13991)
		};
		// The query result is handed to AddIfNotEmpty under one key. Nothing else is done to it
		// here.
		Report.AddIfNotEmpty(StringTable3.GetString(13985), this.QueryInventory(fields, StringTable3.GetString(14001)));
	}
}

internal sealed class OperatingSystemSection : ReporterBase
{
	public OperatingSystemSection(PropertyCollection properties) : base(properties)
	{
	}

	public override void WriteReport()
	{
		string[] fields = new string[]
		{
			StringTable3.GetString(13885),
			StringTable3.GetString(13877),
			StringTable3.GetString(13837),
			StringTable3.GetString(13825),
			StringTable3.GetString(13929),
			StringTable3.GetString(13937),
			StringTable3.GetString(13895),
			StringTable3.GetString(13910),
			StringTable3.GetString(14253)
		};
		// Only the first row of the result is used. Any further rows are ignored.
		List<PropertyCollection> list = this.QueryInventory(fields, StringTable3.GetString(14268));
		if (list.Count > 0)
		{
			PropertyCollection osProperties = list[0];
			JsonProperty mainProperty = null;
			JsonProperty extraProperty = null;
			// The checks are exclusive and run in order, so a name equal to the first constant is
			// never tested against the prefix. If two properties match the same later name, the
			// last one wins.
			using (List<JsonProperty>.Enumerator enumerator = osProperties.Items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					JsonProperty property = enumerator.Current;
					if (property.Name == StringTable3.GetString(14214))
					{
						property.Name = StringTable3.GetString(14238);
					}
					else if (property.Name.StartsWith(StringTable3.GetString(14235)))
					{
						// Drops the first two characters of the name and passes the rest to
						// DataHelpers.LowerFirstLetter.
						property.Name = DataHelpers.LowerFirstLetter(property.Name.Substring(2));
					}
					else if (property.Name == StringTable3.GetString(14230))
					{
						mainProperty = property;
					}
					else if (property.Name == StringTable3.GetString(14334))
					{
						extraProperty = property;
					}
				}
			}
			if (mainProperty != null)
			{
				mainProperty.Name = StringTable3.GetString(14278);
				string text = Convert.ToString(mainProperty.Value);
				if (extraProperty != null)
				{
					// Example: main value "A" and extra value "B" become "A", then the separator
					// string, then "B".
					text = text + StringTable3.GetString(14298) + Convert.ToString(extraProperty.Value);
				}
				mainProperty.Value = text;
			}
			// The extra entry is removed only after the loop ends. Removing it from the List while
			// enumerating would make MoveNext throw InvalidOperationException.
			if (extraProperty != null)
			{
				osProperties.Items.Remove(extraProperty);
			}
			osProperties.AddProperty(StringTable3.GetString(14296), Environment.Is64BitOperatingSystem);
			Report.AddIfNotEmpty(StringTable3.GetString(14288), osProperties);
		}
	}
}

internal sealed class ProcessorInformationSection : ReporterBase
{
	public ProcessorInformationSection(PropertyCollection properties) : base(properties)
	{
	}

	public override void WriteReport()
	{
		string[] fields = new string[]
		{
			StringTable3.GetString(14127),
			StringTable3.GetString(14116),
			StringTable3.GetString(14113),
			StringTable3.GetString(14133),
			StringTable3.GetString(14089),
			StringTable3.GetString(14107),
			StringTable3.GetString(14188),
			StringTable3.GetString(14206),
			StringTable3.GetString(14148),
			StringTable3.GetString(14167)
		};
		Report.AddIfNotEmpty(StringTable3.GetString(12473), this.QueryInventory(fields, StringTable3.GetString(12428)));
	}
}

internal sealed class SystemReportGenerator : ReporterBase
{
	public SystemReportGenerator(PropertyCollection properties, SystemReportOptions options) : base(properties)
	{
		this.options = options;
	}

	public override void WriteReport()
	{
		SystemReportOptions systemReportOptions = this.options;
		// A null options object makes the whole method a no-op, and no hardware key is added.
		if (systemReportOptions != null)
		{
			PropertyCollection hardware = new PropertyCollection();
			// Must be assigned before AddSystemInformation runs, because that method reads this
			// field.
			this.systemInformation = (LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation);
			this.AddSystemInformation(hardware);
			List<ReporterBase> list = new List<ReporterBase>();
			if (this.options.CollectMemoryInformation)
			{
				list.Add(new MemoryInformationSection(hardware));
			}
			if (this.options.CollectOsInformation)
			{
				list.Add(new OperatingSystemSection(hardware));
			}
			if (this.options.CollectProcessorInformation)
			{
				list.Add(new ProcessorInformationSection(hardware));
			}
			if (this.options.CollectDiskInformation)
			{
				list.Add(new MachineDetailsReporter(hardware));
			}
			if (this.options.CollectDisplayInformation)
			{
				list.Add(new NetworkDetailsReporter(hardware));
			}
			if (this.options.CollectNetworkInformation)
			{
				list.Add(new NetworkInformationSection(hardware));
			}
			// Every section writes into the same hardware collection, so the list order fixes the
			// order of keys. An exception in one section is recorded and the remaining sections
			// still run.
			foreach (ReporterBase current in list)
			{
				try
				{
					current.WriteReport();
				}
				catch (Exception exception)
				{
					this.AddException(exception);
				}
			}
			// Runs only after all sections have written, just before the collection is attached to
			// the report.
			this.AttachChildren(hardware);
			Report.AddProperty(StringTable3.GetString(12444), hardware);
		}
	}

	private void AddSystemInformation(PropertyCollection properties)
	{
		bool collectSystemInformation = this.options.CollectSystemInformation;
		if (collectSystemInformation && this.systemInformation != null)
		{
			// The getters are read in sequence. If one throws, the fields after it are skipped,
			// while those already added stay in the collection.
			try
			{
				properties.AddString(StringTable3.GetString(12439), this.systemInformation.SystemName);
				properties.AddString(StringTable3.GetString(12522), this.systemInformation.SystemManufacturer);
				properties.AddString(StringTable3.GetString(12537), this.systemInformation.SystemProductName);
				properties.AddString(StringTable3.GetString(12487), this.systemInformation.MotherboardSerialNumber);
				properties.AddString(StringTable3.GetString(12335), this.systemInformation.BiosSerialNumber);
			}
			catch (Exception ex)
			{
				this.AddException(ex);
			}
		}
	}

	private SystemReportOptions options;
	private ISystemInformation systemInformation;
}
