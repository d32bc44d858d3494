/*
 * Reports Windows hardware and system details through ISystemInformation, using one shared
 * instance. Most properties call efcrdmdi.bdvogxee with a property name and class names such as
 * Win32_Processor, or call efcrdmdi.bdvogxef for rows of name-to-value dictionaries. Each property
 * then reduces that result to one value or a list. Nothing is cached, so every read repeats the
 * lookup. Single-value properties turn an empty result into an empty string or zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;

namespace Torsavex.Licensing
{
	[SupportedOSPlatform("Windows")]
	sealed class efcrdmdm : ISystemInformation
	{
		/// <summary>
		/// The static constructor sets this shared instance once, and because the class holds no
		/// instance state, one object serves every caller.
		/// </summary>
		public static readonly ISystemInformation ntrdqtil;

		// Constructors
		static efcrdmdm()
		{
			ntrdqtil = new efcrdmdm();
		}

		// Properties
		public string OperatingSystem
		{
			get
			{
				// Only the first entry is used, and an empty array gives an empty string; every
				// single-string property below follows this rule.
				string[] strings = efcrdmdi.bdvogxee(
					"Caption",
					new string[] { "Win32_OperatingSystem", efcrdmng.cwdobbgf("", 58595) });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string SystemName
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"Name",
					new string[] { "Win32_ComputerSystem" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string SystemUuid
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"UUID",
					new string[] { "ComputerSystemProduct" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string SystemManufacturer
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"Manufacturer",
					new string[] { "Win32_ComputerSystem" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string SystemProductName
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"Model",
					new string[] { "Win32_ComputerSystem" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public long TotalPhysicalMemory
		{
			get
			{
				try
				{
					IEnumerable<Dictionary<string, object>> source =
						efcrdmdi.bdvogxef(
							"Capacity");
					// Adds up the Capacity of every row, so rows of 4096 and 4096 give 8192; any
					// exception, such as a missing key or a value that is not a number, makes the
					// whole total 0.
					long num = 0L;

					foreach (Dictionary<string, object>
						dictionary in source)
					{
						num += Convert.ToInt64(
							dictionary["Capacity"]);
					}

					return num;
				}
				catch (Exception)
				{
				}

				return 0L;
			}
		}

		public long CurrentMemoryUsage
		{
			get
			{
				// Returns this process's working set in bytes, or Environment.WorkingSet if no
				// Process object comes back.
				var process = System.Diagnostics.Process.GetCurrentProcess();
				if (process == null)
				{
					return Environment.WorkingSet;
				}

				return process.WorkingSet64;
			}
		}

		public int ProcessorCount
		{
			get
			{
				try
				{
					using (IEnumerator<Dictionary<string, object>>
						enumerator =
						efcrdmdi.bdvogxef(
							"NumberOfProcessors")
						.GetEnumerator())
					{
						// Only the first row counts; no rows or any exception gives 0.
						if (enumerator.MoveNext())
						{
							return Convert.ToInt32(
								enumerator.Current[
									"NumberOfProcessors"]);
						}
					}
				}
				catch (Exception)
				{
				}

				return 0;
			}
		}

		public int LogicalProcessorCount
		{
			get
			{
				try
				{
					using (IEnumerator<Dictionary<string, object>>
						enumerator =
						efcrdmdi.bdvogxef(
							"NumberOfLogicalProcessors")
						.GetEnumerator())
					{
						// Uses the same first-row rule as ProcessorCount, and any failure gives 0.
						if (enumerator.MoveNext())
						{

							return Convert.ToInt32(enumerator.Current[
								"NumberOfLogicalProcessors"]);
						}
					}
				}
				catch (Exception)
				{
				}

				return 0;
			}
		}

		public string ProcessorId
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"ProcessorId",
					new string[] { "Win32_Processor" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string ProcessorName
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"Name",
					new string[] { "Win32_Processor" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string ProcessorType
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"Description",
					new string[] { "Win32_Processor" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string ProcessorArchitecture
		{
			get
			{
				string[] strings = efcrdmdi.bdvogxee(
					"Architecture",
					new string[] { "Win32_Processor" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string[] ProcessorFeatures
		{
			get
			{
				// Returns every entry, not just the first, so each extension name is kept.
				return efcrdmdi.bdvogxee(
					"InstructionSetExtensionName",
					new string[] { "Win32_Processor" });
			}
		}

		public string[] EthernetCards
		{
			get
			{
				// Returns every PermanentAddress value, without the first-entry reduction.
				return efcrdmdi.bdvogxee(
					"PermanentAddress",
					new string[] { "MSNdis_PhysicalMediumType" });
			}
		}

		public string[] DiskSerialNumbers
		{
			get
			{
				string[] strings =
					efcrdmdi.bdvogxee(
						"SerialNumber",
						new string[] { "Win32_DiskDrive" });
				// Serials found under Win32_DiskDrive are returned first; the temp-drive search
				// below runs only when that lookup is empty.
				if (strings.Length > 0)
				{
					return strings;
				}

				string text = Path.GetTempPath();
				if (text != null)
				{
					// Cuts the temp folder down to its drive root without trailing separators, so
					// C:\Users\x\Temp\ becomes C:\ and then C:, ready to compare with DeviceId or
					// Root.
					text = Path.GetPathRoot(text)
						.TrimEnd(new char[]
						{
							Path.DirectorySeparatorChar,
							Path.AltDirectorySeparatorChar,
						});
				}

				List<string> list = new List<string>();
				foreach (Dictionary<string, object> dictionary in
					efcrdmdi.bdvogxef("SerialNumber"))
				{
					string text2 = dictionary["SerialNumber"] as string;
					// Rows without a serial are skipped, so they can neither match nor be listed.
					if (!string.IsNullOrEmpty(text2))
					{
						string text3 =
							dictionary["DeviceId"] as string;
						string text4 =
							dictionary["Root"] as string;
						// A drive whose DeviceId or Root equals the temp drive, ignoring case,
						// ends the loop and its serial is the only one returned.
						if (string.Equals(text3, text,
							StringComparison.OrdinalIgnoreCase) ||
							string.Equals(
								text4,
								text,
								StringComparison.OrdinalIgnoreCase))
						{
							return new string[] { text2 };
						}

						list.Add(text2);
					}
				}

				// With no match, returns all non-empty serials in row order, or an empty array if
				// there are none.
				return list.ToArray();
			}
		}

		public string MotherboardSerialNumber
		{
			get
			{
				string[] strings =
					efcrdmdi.bdvogxee(
						"SerialNumber",
						new string[] { "Win32_BaseBoard" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public string BiosSerialNumber
		{
			get
			{
				string[] strings =
					efcrdmdi.bdvogxee(
						"SerialNumber",
						new string[] { "Win32_BIOS" });
				if (strings.Length <= 0)
				{
					return string.Empty;
				}

				return strings[0];
			}
		}

		public IDictionary<string, object> DisplayProperties
		{
			get
			{
				using (IEnumerator<Dictionary<string, object>>
					enumerator =
					efcrdmdi.bdvogxef(
						"Win32_VideoController")
					.GetEnumerator())
				{
					// Returns the first row's dictionary as is; with no rows, a new empty
					// dictionary keeps the result from being null.
					if (enumerator.MoveNext())
					{
						return enumerator.Current;
					}
				}

				return new Dictionary<string, object>();
			}
		}
	}
}
